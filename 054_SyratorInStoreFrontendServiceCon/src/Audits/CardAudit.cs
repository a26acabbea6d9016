namespace Syrator.InStoreFrontendService.Contracts.Audits
{
    using System;
    using Syrator.Credit;

    /// <summary>
    /// What credit card and gift card audits share, as the service keeps them.
    /// </summary>
    public class CardAudit
    {
        public decimal Amount { get; set; }

        public string CardNumber { get; set; }

        public bool CardPresent { get; set; }

        public string Details { get; set; }

        public MerchantAccountType MerchantAccountType { get; set; }

        public decimal NonCashAdjustmentAmount { get; set; }

        public long OrderId { get; set; }

        public string Terminal { get; set; }

        public DateTime Time { get; set; }

        public string User { get; set; }
    }
}
