/// <summary>
/// Languages the Translator can be set to; Ru is the only one.
/// </summary>
public enum Languages
{
    Ru
}
