/// <summary>
/// Records the chosen language and marks translation as loaded.
/// </summary>
public static class Translator
{
    public static bool Loaded;
    public static Languages Language;

    public static void Init(Languages language) {
        Language = language;
        Loaded = true;
    }
}
