namespace Pos.Windows.Connectivity
{
    /// <summary>
    /// Which connection a request should run on.
    /// </summary>
    public enum ConnectionPreferences
    {
        RegisterConnection,
        ServerConnection,
        SpecificConnection
    }
}
