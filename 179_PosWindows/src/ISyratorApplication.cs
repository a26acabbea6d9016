namespace Pos.Windows
{
    /// <summary>
    /// The running terminal application, as the utilities see it: its name.
    /// </summary>
    public interface ISyratorApplication
    {
        string ApplicationName { get; }
    }
}
