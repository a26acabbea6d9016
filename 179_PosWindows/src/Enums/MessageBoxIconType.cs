namespace Pos.Windows.Enums
{
    /// <summary>
    /// Defines the type of icon on a PosMessageBox (derived from MessageBox) object when it
    /// is displayed.
    /// </summary>
    
    public enum MessageBoxIconType
    {
        /// <summary>
        /// The message box displays an information icon.
        /// </summary>

        Information,

        /// <summary>
        /// The message box displays an alert icon.
        /// </summary>

        Alert,

        /// <summary>
        /// The message box displays a question mark icon.
        /// </summary>

        Question,

        /// <summary>
        /// The message box displays an error icon.
        /// </summary>

        Error,

        /// <summary>
        /// The message box doesn't display any icon.
        /// </summary>

        None
    }
}
