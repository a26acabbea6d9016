/*
 * Panel for adjusting tips on past sales. Tender button clicks are forwarded to the tippable
 * payments list, selecting a payment loads its tip into a number pad, and pressing OK on the pad
 * asks the static Host to apply the new tip. The three controls are found in the panel's logical
 * tree, so BuildLogicalTree must run before the GetControl calls.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Pos.State;
using Pos.State.Ordering;
using Pos.Windows.Controls.Panels.AdjustTips;
using Pos.Windows.Interfaces;

namespace Pos.Windows.Controls.Panels
{
    public class AdjustTipsUIPanel : UIPanel
    {
        private TippableSale _tippableSale;
        private readonly UITenders _uiTenders;
        private readonly UINumPad _uiTipNumPad;
        private readonly UITippablePayments _uiTippablePayments;

        /// <summary>
        /// Static, so every instance shares it; the lambda below reads it each time sales are
        /// fetched rather than capturing it once.
        /// </summary>
        public static IAdjustTipsUIPanelHost Host { get; set; }

        internal AdjustTipsUIPanel(Panel sourceControl, IControlClickHandler handler, int screenId, Menu menu, State.Order order) : base(sourceControl, handler, screenId, menu, order)
        {
            this.BuildLogicalTree();
            this._uiTenders = this.GetControl<UITenders>();
            this._uiTippablePayments = this.GetControl<UITippablePayments>();
            this._uiTippablePayments.GetTippableSalesFunc = () => Host.GetTippableSales();

            this._uiTipNumPad = this.GetControl<UINumPad>();

            this._uiTenders.ButtonClick += this._uiTippablePayments.OnTenderChanged;
            this._uiTippablePayments.SelectionChanged += this.OnTippablePaymentsSelectionChanged;
            this.UpdateAdjustTipsPanel();

            this._uiTipNumPad.OkButtonClick += this.OnAdjustTip;
        }

        private void OnAdjustTip(object sender, EventArgs e)
        {
            // Nothing is selected, or the last selection was cleared.
            if (this._tippableSale == null)
            {
                return;
            }

            // Check for unchange tip
            if (this._tippableSale.Tip == this._uiTipNumPad.ActualAmount)
            {
                return;
            }

            // Run validations, adjust tip etc
            decimal actual = this._uiTipNumPad.ActualAmount;
            // The host may alter the amount through ref. Only on success is the possibly changed
            // value written back to the pad and copied into the list entry.
            bool success = AdjustTipsUIPanel.Host.AdjustTip(this._tippableSale, ref actual);
            if (success)
            {
                this._uiTipNumPad.ActualAmount = actual;
                this._uiTippablePayments.SetTip(this._uiTipNumPad.ActualAmount);
            }
        }

        private void OnTippablePaymentsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TippableSale sale = null;
            if (sender is ListBox listBox && listBox.SelectedItems.Count > 0)
            {
                if (listBox.SelectedValue is UITippablePayments.UITipItemEntry tipItemEntry && tipItemEntry.Entry != null)
                {
                    sale = tipItemEntry.Entry;
                }
            }

            // Set the current tip adjustment
            if (sale != null)
            {
                // Clearing first and then loading the tip makes the pad start from the selected
                // sale's stored tip.
                this._uiTipNumPad.ClearValue();
                this._uiTipNumPad.ActualAmount = sale.Tip;
            }
            // Assigned even when null, so deselecting makes OnAdjustTip do nothing until another
            // sale is picked.
            this._tippableSale = sale;
        }

        public override void Show()
        {
            this.Visibility = Visibility.Visible;
            // The list and tender buttons are rebuilt every time the panel is shown, not only at
            // construction.
            this.UpdateAdjustTipsPanel();
        }

        private void UpdateAdjustTipsPanel()
        {
            this._uiTippablePayments.RefreshData();
            this._uiTenders.SetButtons();
        }
    }
}
