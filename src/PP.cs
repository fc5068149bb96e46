/// <summary>
/// The PlayerPrefs keys under which the game stores its progress and settings.
/// </summary>
public static class PP
{
    public const string levelToLoadPreference = "levelToLoad";
    public const string UnlockPreference = "unlock";
    public const string soundPreference = "sound";
    public const string musicPreference = "music";
}
