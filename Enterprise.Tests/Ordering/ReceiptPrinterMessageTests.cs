/*
 * Tests how the print service adds printer messages to a print job. It checks which messages are
 * chosen for a receipt's top and how a multi-line message splits into text items. It also checks
 * how the coin change placeholder is filled from an order's balance. Each test fills location
 * settings with messages and gives them to the service before adding.
 */
using System.Linq;
using Pos;
using Pos.Settings;
using Pos.Windows.Ordering.Printing;
using Xunit;
using PrinterMessage = Pos.PrinterMessage;
using PrinterMessagePosition = Pos.PrinterMessagePosition;

namespace Enterprise.Tests.Ordering
{
    /// <summary>The ordering layer's (182) printer messages on a receipt: those for receipts, at the position asked for.</summary>
    public class ReceiptPrinterMessageTests
    {
        [Fact]
        public void AReceiptHeaderPrintsTheActiveReceiptMessagesOfTheTopOnly()
        {
            var settings = new LocationSettings();
            // Each message prints either on receipts or on chits, never on both.
            void Add(int id, bool receipts, bool active, PrinterMessagePosition position, string text) =>
                settings.PrinterMessages.Add(id, new PrinterMessage
                {
                    Id = id, Active = active, PrintOnReceipts = receipts, PrintOnChits = !receipts, Position = position,
                    Alignment = HorizontalAlignmentType.Center, Message = text
                });
            // Only this message is active, for receipts and at the top; its line break splits it
            // into two printed lines.
            Add(1, true, true, PrinterMessagePosition.Top, "Welcome\r\nback");
            Add(2, false, true, PrinterMessagePosition.Top, "Kitchen only");
            Add(3, true, true, PrinterMessagePosition.Bottom, "Thank you");
            Add(4, true, false, PrinterMessagePosition.Top, "Switched off");
            var service = new OrderingPrintService(null) { LocationSettings = settings };

            var job = new PrintJob(1, 1);
            service.AddPrinterMessages(job, null, PrinterMessagePosition.Top, global::Payment.Common.PrinterMessageType.Receipts);

            // Each line becomes its own text item; messages 2 to 4 are left out as chit-only, at
            // the bottom or inactive.
            Assert.Equal(new[] { "Welcome", "back" }, job.Items.OfType<PrintJob.PrintText>().Select(i => i.Text));
        }

        [Fact]
        public void CoinChangeOfABalanceOnATenCentMultipleIsZero()
        {
            var settings = new LocationSettings();
            settings.PrinterMessages.Add(1, new PrinterMessage
            {
                Id = 1, Active = true, PrintOnReceipts = true, Position = PrinterMessagePosition.Bottom,
                Alignment = HorizontalAlignmentType.Left, Message = "Coins %CoinChange%"
            });
            // The message's id is among the order's printed message ids, and the order's balance
            // comes only from the 4.30 surcharge.
            var order = new Pos.State.Order { Id = 5, PrintedMessageIds = new IdList { 1 } };
            order.Surcharges.Add(new Pos.State.Ordering.OrderSurcharge { Amount = 4.30m });
            order.UpdateTotalWithSubTotalAlreadyCalculated(settings);
            order.UpdateBalance(settings);
            // The survey code service hands the text back unchanged, so only the coin change
            // placeholder alters the message.
            var service = new OrderingPrintService(new NoSurveyCodes()) { LocationSettings = settings };

            var job = new PrintJob(1, 1);
            service.AddPrinterMessages(job, order, PrinterMessagePosition.Bottom, global::Payment.Common.PrinterMessageType.Receipts);

            // A balance of 4.30 is a whole number of ten-cent amounts, so the coin change is
            // printed as 0.00.
            Assert.Equal(new[] { "Coins 0.00" }, job.Items.OfType<PrintJob.PrintText>().Select(i => i.Text));
        }

        private class NoSurveyCodes : Pos.Windows.Interfaces.SurveyCode.ISurveyCodeService
        {
            public string EmbedSurveyCodes(string text, Pos.State.Order order, System.DateTime originalOpenTime) => text;
        }
    }
}
