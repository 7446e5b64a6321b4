/// <summary>
/// Set to open every level on the map for testing.
/// </summary>
public static class LevelsDebug
{
    public static bool enabled = false;
}
