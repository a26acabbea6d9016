/*
 * Static entry point for prepaid-item logic. It exposes the one shared InCommPrepaidItemHelper and
 * checks whether a menu item is prepaid by looking up its id in location settings or in an Items
 * collection. It also reads and writes an activation flag kept in an order item's AdditionalData,
 * through extension methods on OrderItem. GetUserErrorMessage picks a message by result code and
 * sends processor errors to the helper for that processor.
 */
using Syrator;
using Pos.PrepaidItems.InComm;
using Pos.Settings;
using Pos.State.Ordering;

namespace Pos.PrepaidItems
{
    public static class PrepaidItemHelper
    {
        #region Constants

        /// <summary>
        /// Key in AdditionalData under which the flag is stored as bool.ToString() text, that is
        /// "True" or "False".
        /// </summary>
        private const string ActivatedBySyrator = "ActivatedBySyrator";

        #endregion Constants

        #region Public Properties

        public static InCommPrepaidItemHelper InComm
        {
            get { return _inComm; }
        }

        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Creates the single InCommPrepaidItemHelper that InComm returns and that processor error
        /// messages use.
        /// </summary>
        static PrepaidItemHelper()
        {
            _inComm = new InCommPrepaidItemHelper();
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// A missing AdditionalData, a missing key, or text that bool.TryParse rejects all read as
        /// not activated, because TryParse sets isActivated to false when it fails.
        /// </summary>
        public static bool GetIsPrepaidItemActivated(this OrderItem orderItem)
        {
            bool isActivated = false;
            if (orderItem.AdditionalData != null)
            {
                string isActivatedString = orderItem.AdditionalData.GetValue(ActivatedBySyrator);
                if (isActivatedString != null)
                {
                    bool.TryParse(isActivatedString, out isActivated);
                }
            }

            return isActivated;
        }

        /// <summary>
        /// Returns null when the id is not found in settings.Items.
        /// </summary>
        public static PrepaidItemType? GetPrepaidItemType(int itemId, ILocationSettings settings)
        {
            var item = settings.Items.GetById(itemId);
            return item != null ? item.PrepaidItemType : (PrepaidItemType?)null;
        }

        /// <summary>
        /// Only CommunicationError and ProcessorError produce a message. Every other code,
        /// including the Error code from PrepaidItemProcessorDecorator, gives null.
        /// </summary>
        public static string GetUserErrorMessage(PrepaidItemProcessor processor, PrepaidItemProcessorResult result)
        {
            switch (result.ResultCode)
            {
                case (PrepaidItemProcessorResultCode.CommunicationError):
                    return GetUserErrorMessageForCommunicationError(result);
                case (PrepaidItemProcessorResultCode.ProcessorError):
                    return GetUserErrorMessageForProcessorError(processor, result);
            }

            return null;
        }

        private static string GetUserErrorMessageForCommunicationError(PrepaidItemProcessorResult result)
        {
            return Resources.UserMessages.CommunicationError;
        }

        /// <summary>
        /// Only InComm has a processor-specific message; any other processor gives null.
        /// </summary>
        private static string GetUserErrorMessageForProcessorError(PrepaidItemProcessor processor, PrepaidItemProcessorResult result)
        {
            switch (processor)
            {
                case (PrepaidItemProcessor.InComm):
                    {
                        return _inComm.GetProcessorErrorMessage(result);
                    }
            }

            return null;
        }

        /// <summary>
        /// An id that is not found reads as not prepaid instead of throwing. The overloads below
        /// differ only in where the item list or the id comes from.
        /// </summary>
        public static bool IsPrepaidItem(int itemId, ILocationSettings settings)
        {
            var item = settings.Items.GetById(itemId);
            return item != null && item.IsPrepaidItem;
        }

        public static bool IsPrepaidItemByItems(int itemId, Items items)
        {
            var item = items.GetById(itemId);
            return item != null && item.IsPrepaidItem;
        }

        public static bool IsPrepaidItem(OrderItem orderItem, ILocationSettings settings)
        {
            return IsPrepaidItem(orderItem.ItemId, settings);
        }

        public static bool IsPrepaidItemByItems(OrderItem orderItem, Items items)
        {
            return IsPrepaidItemByItems(orderItem.ItemId, items);
        }

        public static bool IsPrepaidItem(Pos.Historical.HistoricalItem historicalItem, ILocationSettings settings)
        {
            return IsPrepaidItem(historicalItem.ItemId, settings);
        }

        public static bool IsPrepaidItem(Pos.Historical.HistoricalItem historicalItem, Items settingsItems)
        {
            var item = settingsItems.GetById(historicalItem.ItemId);
            return item != null && item.IsPrepaidItem;
        }

        /// <summary>
        /// Defaults to marking the item activated. Passing false writes "False" rather than
        /// removing the key.
        /// </summary>
        public static void SetIsPrepaidItemActivated(this OrderItem orderItem, bool isActivated = true)
        {
            if (orderItem.AdditionalData == null)
            {
                orderItem.AdditionalData = new NameValuePairs();
            }

            orderItem.AdditionalData.SetValue(ActivatedBySyrator, isActivated.ToString());
        }

        #endregion Public Methods

        #region Private Variables

        private static readonly InCommPrepaidItemHelper _inComm;

        #endregion Private Variables
    }
}
