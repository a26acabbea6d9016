namespace Pos.Kitchen.ViewModel
{
    using System.Windows.Media;

    /// <summary>
    /// The values <see cref="ItemViewModel" /> falls back to.
    /// </summary>
    public class ItemConstants
    {
        /// <summary>
        /// The colour of an item's note when it is neither being edited nor edited.
        /// </summary>
        public static readonly Color DefaultNoteTextColor = Colors.White;
    }
}
