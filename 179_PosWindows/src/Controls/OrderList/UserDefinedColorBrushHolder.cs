/*
 * Turns the colour settings of a PanelOrder into frozen SolidColorBrush objects for drawing order
 * list items and order states, and picks an item's brush from its sent, voided, editing and held
 * flags. The constructor only stores the source, and every brush property stays null until
 * Initialize runs. Initialize reads the source at that moment, so later changes to the PanelOrder
 * need another Initialize call to show up.
 */
using System.Windows.Media;

using Syrator.Foundation;

using Pos.State.Ordering;

namespace Pos.Windows.Controls.OrderList
{
    public class UserDefinedColorBrushHolder
    {
        public SolidColorBrush ItemDiscountBrush { get; private set; }
        public SolidColorBrush ItemStateDefaultBrush { get; private set; }
        public SolidColorBrush ItemStateEditingBrush { get; private set; }
        public SolidColorBrush ItemStateHeldBrush { get; private set; }
        public SolidColorBrush ItemStateSentBrush { get; private set; }
        public SolidColorBrush ItemStateVoidedBrush { get; private set; }
        public SolidColorBrush OfflineBrush { get; private set; }
        public SolidColorBrush OrderStateClosedBrush { get; private set; }
        public SolidColorBrush OrderStateNewBrush { get; private set; }
        public SolidColorBrush OrderStateOpenBrush { get; private set; }
        public SolidColorBrush SelectedComboBackground { get; private set; }
        public SolidColorBrush SelectedItemBackground { get; private set; }
        public SolidColorBrush TotalItemBrush { get; private set; }
        public SolidColorBrush TextColorBrush { get; private set; }
        public SolidColorBrush DeferredModifiersHighlightBrush { get; private set; }

        /// <summary>
        /// Fallback for the item-state and offline colours when the source leaves them null; the
        /// text and discount colours have their own fallbacks.
        /// </summary>
        private readonly SolidColorBrush _defaultColorBrush = Brushes.White;

        private PanelOrder _source;

        public UserDefinedColorBrushHolder(PanelOrder source)
        {
            _source = source;
        }

        public void Initialize()
        {
            // Text colour is the only one converted with ToSolidColorBrush, and a null setting
            // gives a new white brush.
            this.TextColorBrush = _source.TextColor != null ? _source.TextColor.ToSolidColorBrush() : new SolidColorBrush(Colors.White);
            // Freezing makes each brush read-only, which lets WPF share it and use it from threads
            // other than the one that created it.
            this.TextColorBrush.Freeze();

            this.ItemDiscountBrush = _source.ItemDiscountColor != null ? new SolidColorBrush(_source.ItemDiscountColor.ToWindowsMediaColor()) : Brushes.Green;
            this.ItemDiscountBrush.Freeze();

            this.ItemStateDefaultBrush = _source.UnsentItemColor != null ? new SolidColorBrush(_source.UnsentItemColor.ToWindowsMediaColor()) : _defaultColorBrush;
            this.ItemStateDefaultBrush.Freeze();

            this.ItemStateEditingBrush = _source.EditingItemLabelColor != null ? new SolidColorBrush(_source.EditingItemLabelColor.ToWindowsMediaColor()) : _defaultColorBrush;
            this.ItemStateEditingBrush.Freeze();

            this.ItemStateHeldBrush = _source.HeldItemColor != null ? new SolidColorBrush(_source.HeldItemColor.ToWindowsMediaColor()) : _defaultColorBrush;
            this.ItemStateHeldBrush.Freeze();

            this.ItemStateSentBrush = _source.SentItemColor != null ? new SolidColorBrush(_source.SentItemColor.ToWindowsMediaColor()) : _defaultColorBrush;
            this.ItemStateSentBrush.Freeze();

            this.ItemStateVoidedBrush = _source.VoidedItemColor != null ? new SolidColorBrush(_source.VoidedItemColor.ToWindowsMediaColor()) : _defaultColorBrush;
            this.ItemStateVoidedBrush.Freeze();

            this.OfflineBrush = _source.OfflineColor != null ? new SolidColorBrush(_source.OfflineColor.ToWindowsMediaColor()) : _defaultColorBrush;
            this.OfflineBrush.Freeze();

            // Unlike the colours above, this one and the five after it are converted without a
            // null check or fallback.
            this.OrderStateClosedBrush = new SolidColorBrush(_source.ClosedOrderColor.ToWindowsMediaColor());
            this.OrderStateClosedBrush.Freeze();

            this.OrderStateNewBrush = new SolidColorBrush(_source.NewOrderColor.ToWindowsMediaColor());
            this.OrderStateNewBrush.Freeze();

            this.OrderStateOpenBrush = new SolidColorBrush(_source.OpenOrderColor.ToWindowsMediaColor());
            this.OrderStateOpenBrush.Freeze();

            this.SelectedComboBackground = new SolidColorBrush(_source.SelectedComboColor.ToWindowsMediaColor());
            this.SelectedComboBackground.Freeze();

            this.SelectedItemBackground = new SolidColorBrush(_source.SelectedItemColor.ToWindowsMediaColor());
            this.SelectedItemBackground.Freeze();

            this.TotalItemBrush = new SolidColorBrush(_source.TotalItemColor.ToWindowsMediaColor());
            this.TotalItemBrush.Freeze();

            // A fixed colour that does not come from the source settings.
            this.DeferredModifiersHighlightBrush = new SolidColorBrush(Color.FromRgb((byte)242, (byte)219, (byte)12));
        }

        /// <summary>
        /// The sent flag is tested first, and within sent items voided beats editing, which beats
        /// plain sent. Voided and editing are only looked at for sent items, so an unsent voided
        /// item gets the held or default brush. For example, sent, voided and editing together give
        /// ItemStateVoidedBrush, and unsent and held give ItemStateHeldBrush.
        /// </summary>
        public SolidColorBrush GetColorBrushByItemState(OrderItem item)
        {
            if (item.Sent)
            {
                if (item.Voided)
                {
                    return this.ItemStateVoidedBrush;
                }
                else if (item.IsEditing)
                {
                    return this.ItemStateEditingBrush;
                }
                else
                {
                    return this.ItemStateSentBrush;
                }
            }
            else if (item.Held)
            {
                return this.ItemStateHeldBrush;
            }
            else
            {
                return this.ItemStateDefaultBrush;
            }
        }

    }
}
