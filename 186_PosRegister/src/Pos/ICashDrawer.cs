namespace Pos
{
    /// <summary>
    /// Interface for cash drawer.
    /// </summary>
    /// <remarks>
    /// The Register uses the Device Library to
    /// return the actual cash drawer implementation. The device library
    /// must also make sure a dummy cash drawer is implemented if there
    /// is no physical cash drawer attached.
    ///
    /// Typical device implementations are:
    /// 1. Direct connect to a USB port
    /// 2. Indirect connect via a printer
    /// 3. No actual cash drawer connected - log requests
    /// </remarks>
    public interface ICashDrawer
    {
        /// <summary>
        /// Open the drawer with the specified drawer number (TERMINALDEVICE_KICKOUT)
        /// </summary>
        /// <param name="nDrawer">Drawer number</param>
        /// <param name="message">Message to give to the user (e.g., "Insert Drawer 1")</param>
        /// <returns>True if process successful; False if hardware failed</returns>
        /// <remarks>
        /// Defaults to 1 drawer (All existing implementations).
        /// </remarks>
        bool OpenDrawer(byte nDrawer, string message);
    }
}
