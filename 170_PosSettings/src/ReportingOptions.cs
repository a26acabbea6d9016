/*
 * Holds five reporting switches that decide whether tips come off cash and whether discounts,
 * promotions, taxes and voids count toward net or gross sales. Read and Write handle them as five
 * booleans after the base class's fields, in declaration order.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    [DataContract]
    public class ReportingOptions : OwnedSettingsObject
    {
        /// <summary>
        /// The fields are grouped: the first three adjust cash and net sales, and the last two
        /// adjust gross sales.
        /// </summary>
        private bool _deductTipsFromCash;
        private bool _includeDiscountsInNetSales;
        private bool _includePromotionsInNetSales;

        private bool _includeTaxInGrossSales;
        private bool _includeVoidsInGrossSales;

        [DataMember]
        public bool DeductTipsFromCash
        {
            get { return _deductTipsFromCash; }
            set { SetProperty(ref _deductTipsFromCash, value, "DeductTipsFromCash"); }
        }

        [DataMember]
        public bool IncludeDiscountsInNetSales
        {
            get { return _includeDiscountsInNetSales; }
            set { SetProperty(ref _includeDiscountsInNetSales, value, "IncludeDiscountsInNetSales"); }
        }

        [DataMember]
        public bool IncludePromotionsInNetSales
        {
            get { return _includePromotionsInNetSales; }
            set { SetProperty(ref _includePromotionsInNetSales, value, "IncludePromotionsInNetSales"); }
        }

        [DataMember]
        public bool IncludeTaxInGrossSales
        {
            get { return _includeTaxInGrossSales; }
            set { SetProperty(ref _includeTaxInGrossSales, value, "IncludeTaxInGrossSales"); }
        }

        [DataMember]
        public bool IncludeVoidsInGrossSales
        {
            get { return _includeVoidsInGrossSales; }
            set { SetProperty(ref _includeVoidsInGrossSales, value, "IncludeVoidsInGrossSales"); }
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The five reads follow the exact order of the writes below, so a new switch must be
            // added at the same spot in both.
            _deductTipsFromCash = reader.ReadBoolean();
            _includeDiscountsInNetSales = reader.ReadBoolean();
            _includePromotionsInNetSales = reader.ReadBoolean();
            _includeTaxInGrossSales = reader.ReadBoolean();
            _includeVoidsInGrossSales = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            // Booleans are written one per call with no count or marker, so the reader depends
            // only on position.
            writer.WriteBoolean(_deductTipsFromCash);
            writer.WriteBoolean(_includeDiscountsInNetSales);
            writer.WriteBoolean(_includePromotionsInNetSales);
            writer.WriteBoolean(_includeTaxInGrossSales);
            writer.WriteBoolean(_includeVoidsInGrossSales);
        }
    }
}
