/*
 * View model behind the burn dialog. It tracks raw points, derives the redeemable currency
 * balance, and records one burn amount that can be undone. It can also print a receipt summary
 * through PrintTask. Burning subtracts from Points, and RevertBurn adds the last burn back.
 */
using System;
using System.Collections.Generic;
using Payment.Common;
using Pos.Common.Mvvm.Base;
using Pos.Loyalty.Core.Models;
using Pos.Loyalty.Core.Tasks;
using Pos.Loyalty.FENVIVIA.Properties;
using Pos.Loyalty.FENVIVIA.Response;
using Pos.Windows;
using Pos.Windows.ViewModels;

namespace Pos.Loyalty.FENVIVIA.Windows
{
    public class BurnViewModel : DialogViewModel
    {
        private IOrderingPrintService _orderingPrintService { get; set; }

        private ClientInterface _clientInterface { get; set; }

        private FenviviaBalancePromotionDataResponse _allPoints;
        public FenviviaBalancePromotionDataResponse AllPoints
        {
            get => _allPoints;
            set
            {
                if (!SetProperty(ref _allPoints, value)) return;

                OnPropertyChanged(nameof(AllPoints));
            }
        }

        private decimal _points;
        public decimal Points
        {
            get => _points;
            set
            {
                if (!SetProperty(ref _points, value)) return;

                OnPropertyChanged(nameof(Points));
                // PointBalance is computed from Points, so it is re-announced whenever Points
                // changes.
                OnPropertyChanged(nameof(PointBalance));
            }
        }

        /// <summary>
        /// Value of the points in currency, at 100 points per unit; for example 1250 points gives
        /// 12.50.
        /// </summary>
        public decimal PointBalance //Points for Value Per Hundred
        {
            get => Points / 100;
        }

        private decimal _burnAmount;
        public decimal BurnAmount
        {
            get => _burnAmount;
            set
            {
                if (!SetProperty(ref _burnAmount, value)) return;

                OnPropertyChanged(nameof(BurnAmount));
            }
        }

        private string _customerName = "";
        public string CustomerName
        {
            get
            {
                return _customerName;
            }
            set
            {
                if (!SetProperty(ref _customerName, value)) return;

                OnPropertyChanged(nameof(CustomerName));
            }
        }

        public BurnViewModel()
        {
        }

        /// <summary>
        /// allPoints is dereferenced immediately, so this constructor needs a non-null response;
        /// the print service and client interface are used only when printing.
        /// </summary>
        public BurnViewModel(FenviviaBalancePromotionDataResponse allPoints, string customerName, IOrderingPrintService orderingPrintService, ClientInterface clientInterface)
        {

            Points = allPoints.Points;
            CustomerName = customerName;
            AllPoints = allPoints;
            _orderingPrintService = orderingPrintService;
            _clientInterface = clientInterface;
        }

        /// <summary>
        /// Accepts amounts from 0 up to PointBalance inclusive. For example, with 1250 points a
        /// burn of 5.00 leaves 750 points and a balance of 7.50. BurnAmount is overwritten, not
        /// added to, so callers revert first, as the dialog does, to keep Points consistent.
        /// </summary>
        public bool BurnPoints(decimal burnAmount)
        {
            if (burnAmount > PointBalance || burnAmount < 0)
            {
                return false;
            }

            BurnAmount = burnAmount;
            Points -= burnAmount * 100;

            return true;
        }

        /// <summary>
        /// Puts the last burn back; from the example, 750 + 5.00 × 100 gives 1250 again. With no
        /// burn recorded, BurnAmount is 0 and nothing changes.
        /// </summary>
        public void RevertBurn()
        {
            Points += (BurnAmount * 100);
            BurnAmount = 0.0M;
        }
        internal void OnKeyboardCancelClick()
        {
            // Cancel restores the points before closing, so a cancelled dialog leaves Points at
            // its starting value.
            RevertBurn();

            OnExecuteCancelCommand(null);
        }

        internal void OnKeyboardDoneClick()
        {
            OnExecuteOkCommand(null);
        }

        internal void OnPrintClick()
        {
            var printTask = new PrintTask(_orderingPrintService, _clientInterface);

            // Uses the services passed to the full constructor.
            printTask.Execute(GetReceiptSummaryPrintData());
        }

        private IList<string> GetReceiptSummaryPrintData()
        {
            // Points here is the raw remaining count after any burn, while the other values come
            // straight from the response. The timestamp uses the current culture's format.
            var receiptSummaryData = new List<string>
            {
                DateTime.Now.ToString(),
                Properties.Resources.ReceiptTitle + " " + CustomerName,
                $"{Properties.Resources.ReceiptPointsBalance} {Points}",
                $"{Properties.Resources.ReceiptDrinkRefillCredits} {AllPoints.DrinkCredits}",
                $"{Properties.Resources.ReceiptShowerCredits} {AllPoints.ShowerCredits}",
                $"{Properties.Resources.ReceiptTirePassCredits} {AllPoints.TirePassCredits}",
                Properties.Resources.ReceiptLoyaltyStatus + " " + AllPoints.LoyaltyStatus,
                $"{Properties.Resources.ReceiptGalsToGold} {AllPoints.GalsToGold}",
                $"{Properties.Resources.ReceiptGalsToPlatinum} {AllPoints.GalsToPlatinum}",
                $"{Properties.Resources.ReceiptGalsToDiamond} {AllPoints.GalsToDiamond}"
            };
            return receiptSummaryData;
        }
    }
}
