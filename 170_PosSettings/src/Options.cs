namespace Pos.Settings
{
    using System.Runtime.Serialization;
    using Syrator.Foundation;

    /// <summary>
    /// Contains all of the general options settings.
    /// </summary>
    [DataContract]
    public class Options : ISerialize
    {
        #region Properties

        /// <summary>
        /// Gets or sets the Accounting options.
        /// </summary>
        [DataMember]
        public AccountingOptions Accounting { get; set; }

        /// <summary>
        /// Gets or sets the CompCard options.
        /// </summary>
        [DataMember]
        public CompCardOptions CompCard { get; set; }

        /// <summary>
        /// Gets or sets the Customer options.
        /// </summary>
        [DataMember]
        public CustomerOptions Customer { get; set; }

        /// <summary>
        /// Gets or sets the CustomerDisplay options.
        /// </summary>
        [DataMember]
        public CustomerDisplayOptions CustomerDisplay { get; set; }

        /// <summary>
        /// Gets or sets the CustomerPortal options.
        /// </summary>
        [DataMember]
        public CustomerPortalOptions CustomerPortal { get; set; }

        /// <summary>
        /// Gets or sets the DriveThru options.
        /// </summary>
        [DataMember]
        public DriveThruOptions DriveThru { get; set; }

        /// <summary>
        /// Gets or sets the FutureOrdering options.
        /// </summary>
        [DataMember]
        public FutureOrderingOptions FutureOrdering { get; set; }

        /// <summary>
        /// Gets or sets the Kitchen options.
        /// </summary>
        [DataMember]
        public KitchenOptions Kitchen { get; set; }

        /// <summary>
        /// Gets or sets the Labor options.
        /// </summary>
        [DataMember]
        public LaborOptions Labor { get; set; }

        /// <summary>
        /// Gets or sets the Location options.
        /// </summary>
        [DataMember]
        public LocationOptions Location { get; set; }

        /// <summary>
        /// Gets or sets the Loyalty options.
        /// </summary>
        [DataMember]
        public LoyaltyOptions Loyalty { get; set; }

        /// <summary>
        /// Gets or sets the OnlineOrdering options.
        /// </summary>
        [DataMember]
        public OnlineOrderingOptions OnlineOrdering { get; set; }

        /// <summary>
        /// Gets or sets the Ordering options.
        /// </summary>
        [DataMember]
        public OrderingOptions Ordering { get; set; }

        /// <summary>
        /// Gets or sets the Payment options.
        /// </summary>
        [DataMember]
        public PaymentOptions Payment { get; set; }

        /// <summary>
        /// Gets or sets the PrepaidItem options.
        /// </summary>
        [DataMember]
        public PrepaidItemOptions PrepaidItem { get; set; }

        /// <summary>
        /// Gets or sets the Printing options.
        /// </summary>
        [DataMember]
        public PrintingOptions Printing { get; set; }

        /// <summary>
        /// Gets or sets the Promotion options.
        /// </summary>
        [DataMember]
        public PromotionOptions Promotion { get; set; }

        /// <summary>
        /// Gets or sets the Sms options.
        /// </summary>
        [DataMember]
        public SmsOptions Sms { get; set; }

        /// <summary>
        /// Gets or sets the System options.
        /// </summary>
        [DataMember]
        public SystemOptions System { get; set; }

        #endregion

        /// <summary>
        /// Initialize object.
        /// </summary>
        public Options()
        {
            // Every group begins as a new empty instance, so a freshly built Options can be
            // written without meeting a null group.
            Accounting = new AccountingOptions();
            CompCard = new CompCardOptions();
            Customer = new CustomerOptions();
            CustomerDisplay = new CustomerDisplayOptions();
            CustomerPortal = new CustomerPortalOptions();
            DriveThru = new DriveThruOptions();
            FutureOrdering = new FutureOrderingOptions();
            Kitchen = new KitchenOptions();
            Labor = new LaborOptions();
            Location = new LocationOptions();
            Loyalty = new LoyaltyOptions();
            OnlineOrdering = new OnlineOrderingOptions();
            Ordering = new OrderingOptions();
            Payment = new PaymentOptions();
            PrepaidItem = new PrepaidItemOptions();
            Printing = new PrintingOptions();
            Promotion = new PromotionOptions();
            Sms = new SmsOptions();
            System = new SystemOptions();
        }

        /// <summary>
        /// The nineteen groups are read one after another with no count or tag between them, so
        /// this order has to match Write exactly. Inserting a new group anywhere except at the end
        /// shifts every group that follows it.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            // Each group is replaced by the object that was read; what a null entry in the stream
            // becomes is decided by ReadObject.
            Accounting = reader.ReadObject<AccountingOptions>();
            CompCard = reader.ReadObject<CompCardOptions>();
            Customer = reader.ReadObject<CustomerOptions>();
            CustomerDisplay = reader.ReadObject<CustomerDisplayOptions>();
            CustomerPortal = reader.ReadObject<CustomerPortalOptions>();
            DriveThru = reader.ReadObject<DriveThruOptions>();
            FutureOrdering = reader.ReadObject<FutureOrderingOptions>();
            Kitchen = reader.ReadObject<KitchenOptions>();
            Labor = reader.ReadObject<LaborOptions>();
            Location = reader.ReadObject<LocationOptions>();
            Loyalty = reader.ReadObject<LoyaltyOptions>();
            OnlineOrdering = reader.ReadObject<OnlineOrderingOptions>();
            Ordering = reader.ReadObject<OrderingOptions>();
            Payment = reader.ReadObject<PaymentOptions>();
            PrepaidItem = reader.ReadObject<PrepaidItemOptions>();
            Printing = reader.ReadObject<PrintingOptions>();
            Promotion = reader.ReadObject<PromotionOptions>();
            Sms = reader.ReadObject<SmsOptions>();
            System = reader.ReadObject<SystemOptions>();
        }

        /// <summary>
        /// The order is the same as Read. Changing this order makes data written earlier unreadable
        /// by the new code.
        /// </summary>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObject(Accounting);
            writer.WriteObject(CompCard);
            writer.WriteObject(Customer);
            writer.WriteObject(CustomerDisplay);
            writer.WriteObject(CustomerPortal);
            writer.WriteObject(DriveThru);
            writer.WriteObject(FutureOrdering);
            writer.WriteObject(Kitchen);
            writer.WriteObject(Labor);
            writer.WriteObject(Location);
            writer.WriteObject(Loyalty);
            writer.WriteObject(OnlineOrdering);
            writer.WriteObject(Ordering);
            writer.WriteObject(Payment);
            writer.WriteObject(PrepaidItem);
            writer.WriteObject(Printing);
            writer.WriteObject(Promotion);
            writer.WriteObject(Sms);
            writer.WriteObject(System);
        }
    }
}
