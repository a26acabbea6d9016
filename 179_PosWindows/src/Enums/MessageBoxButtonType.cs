namespace Pos.Windows.Enums
{
    /// <summary>
    /// Defines the required buttons on a PosMessageBox (derived from MessageBox) object
    /// when it is displayed.
    /// </summary>
    
    public enum MessageBoxButtonType
    {
        /// <summary>
        /// The message box displays an OK button.
        /// </summary>

        OK,

        /// <summary>
        /// The message box displays a Cancel button.
        /// </summary>

        Cancel,

        /// <summary>
        /// The message box displays OK and Cancel buttons.
        /// </summary>

        OKCancel,

        /// <summary>
        /// The message box displays Yes and No buttons.
        /// </summary>

        YesNo,

        /// <summary>
        /// The message box displays Yes, No, and Cancel buttons.
        /// </summary>

        YesNoCancel,

        /// <summary>
        /// The name some callers use for OK.
        /// </summary>
        Ok = OK
    }
}
