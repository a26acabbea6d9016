namespace Pos.Windows.Controls
{
    /// <summary>
    /// The ways ButtonChooserDlg lays out and confirms its choices.
    /// </summary>
    public static class ButtonChooser
    {
        public enum ButtonDialogStyle
        {
            /// <summary>The choices in the order given, confirmed with OK or dropped with Cancel.</summary>
            OkCancel,
            /// <summary>As OkCancel: a catalog of choices (rewards, discounts) to pick from.</summary>
            Catalog,
            /// <summary>The choices selected beforehand first, then the others.</summary>
            SelectedFirst,
            /// <summary>The choices by label, alphabetically.</summary>
            AlphaSort,
        }
    }
}
