/// <summary>
/// What the game carries between scenes.
/// </summary>
public static class StaticData
{
    public static int LevelID;
    public static string LevelTag;
    public static LevelData level_data = new LevelData();
}
