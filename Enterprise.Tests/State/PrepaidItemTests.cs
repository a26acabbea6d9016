/*
 * Sells two order items with the same InComm card code, activates the first through the processor
 * built by PrepaidItemProcessorFactory, and checks that the service refuses the second and that
 * deactivation clears the card both on the item and in the service.
 */
using System;
using Pos;
using Pos.PrepaidItems;
using Pos.Settings;
using Pos.State.Ordering;
using Stubs.InComm;
using Xunit;
using InCommPrepaidItemOptions = Pos.InCommPrepaidItemOptions;
using Item = Pos.Item;
using ItemType = Pos.ItemType;
using PrepaidItemType = Pos.PrepaidItemType;

namespace Enterprise.Tests.State
{
    /// <summary>
    /// A prepaid card sold on an order is activated and deactivated through the InComm processor
    /// the factory builds, against the loopback stand-in of the InComm service.
    /// </summary>
    public class PrepaidItemTests : IDisposable
    {
        /// <summary>
        /// These credentials match the AccessId and PrivateAccessKey set in the processor options
        /// below.
        /// </summary>
        private readonly InCommPrepaidService _service = new InCommPrepaidService("pos", "secret-key");

        public void Dispose() => _service.Dispose();

        [Fact]
        public void CardIsActivatedOnceAndDeactivated()
        {
            var settings = new LocationSettings();
            // Item 7 is a prepaid code item; both order items point to it through ItemId.
            settings.Items.Add(7, new Item { Id = 7, Name = "Game card", ItemType = ItemType.Prepaid, PrepaidItemType = PrepaidItemType.Code });
            settings.Options.PrepaidItem.ProcessorOptions = new InCommPrepaidItemOptions { AccessId = "pos", PrivateAccessKey = "secret-key", RetailerName = "Store", StoreId = "1234" };
            var processor = PrepaidItemProcessorFactory.CreateInCommPrepaidItemProcessor(_service.Url, settings, 4);
            var card = new OrderItem { Id = 1, ItemId = 7 };
            PrepaidItemHelper.InComm.InitializeOrderItem(card, "GC-1", "799366", 25m);
            var sameCode = new OrderItem { Id = 2, ItemId = 7 };
            PrepaidItemHelper.InComm.InitializeOrderItem(sameCode, "GC-1", "799366", 25m);

            Assert.Equal(PrepaidItemProcessorResultCode.Success, processor.ActivateItem(card).ResultCode);
            Assert.True(card.GetIsPrepaidItemActivated());
            Assert.True(_service.IsActive("GC-1"));
            // A code already active is refused by the service.
            var again = processor.ActivateItem(sameCode);
            // The refusal surfaces as ProcessorError, and the second item is not marked activated.
            Assert.Equal(PrepaidItemProcessorResultCode.ProcessorError, again.ResultCode);
            Assert.False(sameCode.GetIsPrepaidItemActivated());

            // Deactivation acts on the item activated earlier; afterwards neither that item nor
            // the service shows GC-1 active.
            Assert.Equal(PrepaidItemProcessorResultCode.Success, processor.DeactivateItem(card).ResultCode);
            Assert.False(card.GetIsPrepaidItemActivated());
            Assert.False(_service.IsActive("GC-1"));
        }
    }
}
