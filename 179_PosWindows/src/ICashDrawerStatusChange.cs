namespace Pos.Windows
{
    /// <summary>
    /// A cash drawer's new status, as the device manager hands it to its subscribers.
    /// </summary>
    public interface ICashDrawerStatusChange
    {
        byte Drawer { get; }

        bool IsCompulsory { get; }

        int Status { get; }
    }
}
