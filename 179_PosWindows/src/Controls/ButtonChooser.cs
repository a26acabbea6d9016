namespace Pos.Windows.Controls
{
    /// <summary>
    /// Holds the layouts a <see cref="ButtonChooserDlg"/> can show its choices in.
    /// </summary>
    public static class ButtonChooser
    {
        public enum ButtonDialogStyle
        {
            /// <summary>Choices in the order given.</summary>
            Catalog,
            /// <summary>Choices in the order given, confirmed with OK or dismissed with Cancel.</summary>
            OkCancel,
            /// <summary>Selected choices first.</summary>
            SelectedFirst,
            /// <summary>Choices by label.</summary>
            AlphaSort
        }
    }
}
