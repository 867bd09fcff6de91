/// <summary>
/// State shared across scenes: the launch count and the sound and music settings.
/// </summary>
public class GlobalVars
{
    public static int launches;
    public static bool sounds = true;
    public static bool music = true;
}
