/// <summary>
/// Static state kept across scene loads: the level number, tag and level data.
/// </summary>
public static class StaticData
{
    public static int LevelID;
    public static string LevelTag;
    public static LevelData level_data = new LevelData();
}
