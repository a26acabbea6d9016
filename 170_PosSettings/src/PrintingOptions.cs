/*
 * Gathers the printing settings into one object: a register daily sales report flag plus six
 * nested option objects, for checkout, chits, credit vouchers, electronic receipts, gift card
 * vouchers and receipts. The constructor creates a fresh instance of each nested object, and Read
 * replaces each one with the instance read from the stream. Read and Write stream the flag first
 * and then the six nested objects in a fixed order, which must match in both methods.
 */
namespace Pos.Settings
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.Xml.Serialization;
    using Syrator.Foundation;

    [DataContract(Name = "PrintingOptions")]
    public class PrintingOptions : OwnedSettingsObject
    {
        #region Private variables

        private bool _generateRegisterDailySalesReport;

        #endregion

        #region Public properties

        /// <summary>
        /// The nested option objects are auto-properties and are assigned without SetProperty. Only
        /// the boolean goes through it.
        /// </summary>
        [DataMember(Name = "Checkout", Order = 200, IsRequired = true, EmitDefaultValue = true)]
        public CheckoutOptions Checkout { get; set; }

        [DataMember(Name = "Chit", Order = 300, IsRequired = true, EmitDefaultValue = true)]
        public ChitOptions Chit { get; set; }

        [DataMember(Name = "CreditVoucher", Order = 400, IsRequired = true, EmitDefaultValue = true)]
        public CreditVoucherOptions CreditVoucher { get; set; }

        [DataMember(Name = "ElectronicReceipt", Order = 450, IsRequired = true, EmitDefaultValue = true)]
        public ElectronicReceiptOptions ElectronicReceipt { get; set; }

        [DataMember(Name = "GenerateRegisterDailySalesReport", Order = 500, IsRequired = true, EmitDefaultValue = true)]
        public bool GenerateRegisterDailySalesReport
        {
            get { return _generateRegisterDailySalesReport; }
            set { this.SetProperty(ref _generateRegisterDailySalesReport, value, "GenerateRegisterDailySalesReport"); }
        }

        [DataMember(Name = "GiftCardVoucher", Order = 600, IsRequired = true, EmitDefaultValue = true)]
        public GiftCardVoucherOptions GiftCardVoucher { get; set; }

        [DataMember(Name = "Receipt", Order = 700, IsRequired = true, EmitDefaultValue = true)]
        public ReceiptOptions Receipt { get; set; }

        #endregion

        /// <summary>
        /// Creating every nested object here means a newly built instance never exposes a null
        /// option object, so callers can reach any nested setting without a null check.
        /// </summary>
        public PrintingOptions()
        {
            this.Checkout = new CheckoutOptions();
            this.Chit = new ChitOptions();
            this.CreditVoucher = new CreditVoucherOptions();
            this.ElectronicReceipt = new ElectronicReceiptOptions();
            this.GiftCardVoucher = new GiftCardVoucherOptions();
            this.Receipt = new ReceiptOptions();
        }

        #region Serialization

        /// <summary>
        /// The boolean is read before the nested objects, even though its Order (500) falls among
        /// theirs in the contract. The stream order must match Write.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _generateRegisterDailySalesReport = reader.ReadBoolean();
            // Each ReadObject result is assigned directly, replacing the instance the constructor
            // created.
            this.Checkout = reader.ReadObject<CheckoutOptions>();
            this.Chit = reader.ReadObject<ChitOptions>();
            this.CreditVoucher = reader.ReadObject<CreditVoucherOptions>();
            this.ElectronicReceipt = reader.ReadObject<ElectronicReceiptOptions>();
            this.GiftCardVoucher = reader.ReadObject<GiftCardVoucherOptions>();
            this.Receipt = reader.ReadObject<ReceiptOptions>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteBoolean(_generateRegisterDailySalesReport);
            writer.WriteObject(this.Checkout);
            writer.WriteObject(this.Chit);
            writer.WriteObject(this.CreditVoucher);
            writer.WriteObject(this.ElectronicReceipt);
            writer.WriteObject(this.GiftCardVoucher);
            writer.WriteObject(this.Receipt);
        }

        #endregion
    }
}
