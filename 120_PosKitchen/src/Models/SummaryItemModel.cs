/*
 * Holds one order summary line and fills it from the first order item found for it. The display
 * model adds the quantities of later like items to Quantity directly.
 */
using System.Collections.Generic;
using System.Linq;
using Pos.Kitchen.Interfaces.Factories;
using Pos.Kitchen.Interfaces.Models;
using Pos.State.Kitchen;
using Pos.State.Ordering;

namespace Pos.Kitchen.Models
{
    /// <summary>
    /// One line of the order summary: an item of a view with its modifiers and note, and the
    /// quantity of it that the view's orders hold.
    /// </summary>
    public class SummaryItemModel : ISummaryItemModel
    {
        private readonly ISummaryFactory _summaryFactory;

        public SummaryItemModel(ISummaryFactory summaryFactory)
        {
            _summaryFactory = summaryFactory;
        }

        public string Description { get; set; }
        public int ItemId { get; set; }
        public string NoteText { get; set; }
        public string OrderItemFontName { get; set; }
        public double OrderItemFontSize { get; set; }
        public int Quantity { get; set; }
        public List<ISummaryModifierModel> SummaryModifierModels { get; set; } = new List<ISummaryModifierModel>();
        public string ViewName { get; private set; }

        public void UpdateProperties(string orderItemFontName, double orderItemFontSize, KitchenOrderItem kitchenOrderItem, OrderEntryType orderType, string viewName)
        {
            OrderItemFontName = orderItemFontName;
            OrderItemFontSize = orderItemFontSize;
            // ViewName tells which view the line came from, since the same item can appear once
            // per view.
            ViewName = viewName;
            ItemId = kitchenOrderItem.ItemId;
            Description = kitchenOrderItem.Description;
            NoteText = kitchenOrderItem.Note;
            // Starts at this item's quantity; the caller adds merged items' quantities, not this
            // method.
            Quantity = kitchenOrderItem.Quantity;
            // A fresh list is made on each call, so refilling a line never keeps earlier
            // modifiers.
            SummaryModifierModels = new List<ISummaryModifierModel>();
            if (kitchenOrderItem.Modifiers != null)
            {
                // Creates one modifier model per modifier in the item's collection, holding its
                // full description. These are the same descriptions used in the summary key, so
                // merged lines show matching modifiers.
                foreach (var modifier in kitchenOrderItem.Modifiers.Values.Select(x => x.GetFullDescription()))
                {
                    var modifierModel = _summaryFactory.CreateSummaryModifierModel();
                    modifierModel.Description = modifier;
                    SummaryModifierModels.Add(modifierModel);
                }
            }
        }
    }
}
