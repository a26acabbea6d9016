/*
 * Groups the drawer checkout, GL export, guest count, reporting and royalty option objects with a
 * few account-wide flags and the first day of the business week, and saves them in two formats.
 * The constructor creates every nested section, so a new instance has all of them populated. The
 * binary pair reads and writes values by position and hands each nested section to the reader's or
 * writer's object methods, so the two methods must list fields in the same order. The XML pair
 * stores each value under its property name through nameof, so renaming a property also renames it
 * in stored XML.
 */
namespace Pos
{
    using System;
    using Syrator.Foundation;

    /// <summary>
    /// All Accounting Options.
    /// </summary>
    [Serializable]
    public class AccountingOptions : ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Initializes a new instance of the AccountingOptions class.
        /// </summary>
        public AccountingOptions()
        {
            // Creating the sections here means each ReadObject call in the XML Read below receives
            // a real instance as its second argument, not null.
            this.DrawerCheckout = new DrawerCheckoutOptions();
            this.GLExport = new GLExportOptions();
            this.GuestCount = new GuestCountOptions();
            this.Reporting = new ReportingOptions();
            this.Royalty = new RoyaltyOptions();
        }

        /// <summary>
        /// This attribute's false matches the false passed to both XML methods for this flag, so a
        /// change to the default must be made in all three places.
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool AllowCashDrawerReassignment { get; set; }

        [XmlSerializeDefault("false")]
        public bool AllowCashDrawerUnassignment { get; set; }

        /// <summary>
        /// Gets options related to managing drawer checkout.
        /// </summary>
        public DrawerCheckoutOptions DrawerCheckout { get; set; }

        /// <summary>
        /// Gets or sets an enumeration value indicating the first day of the business week.
        /// </summary>
        public DayOfWeek FirstDayOfWeek { get; set; }

        /// <summary>
        /// Gets the GL export options.
        /// </summary>
        public GLExportOptions GLExport { get; set; }

        public GuestCountOptions GuestCount { get; set; }

        /// <summary>
        /// Gets the report configuration.
        /// </summary>
        public ReportingOptions Reporting { get; set; }

        /// <summary>
        /// Gets the royalty options.
        /// </summary>
        public RoyaltyOptions Royalty { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether advanced cash management is enabled.
        /// </summary>
        [XmlSerializeDefault("false")]
        public bool AdvancedCashManagement { get; set; }

        /// <summary>
        /// Values are read in exactly the order Write emits them, with no names, so inserting,
        /// removing or reordering a line here without the same change in Write shifts every later
        /// field.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            this.AllowCashDrawerReassignment = reader.ReadBoolean();
            this.AllowCashDrawerUnassignment = reader.ReadBoolean();
            this.DrawerCheckout = reader.ReadObject<DrawerCheckoutOptions>();
            // The cast does not check the range, so an Int32 outside 0 to 6 becomes a DayOfWeek
            // with no named value.
            this.FirstDayOfWeek = (DayOfWeek)reader.ReadInt32();
            this.GLExport = reader.ReadObject<GLExportOptions>();
            this.GuestCount = reader.ReadObject<GuestCountOptions>();
            this.Reporting = reader.ReadObject<ReportingOptions>();
            this.Royalty = reader.ReadObject<RoyaltyOptions>();
            this.AdvancedCashManagement = reader.ReadBoolean();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteBoolean(this.AllowCashDrawerReassignment);
            writer.WriteBoolean(this.AllowCashDrawerUnassignment);
            writer.WriteObject(this.DrawerCheckout);
            writer.WriteInt32((int)this.FirstDayOfWeek);
            writer.WriteObject(this.GLExport);
            writer.WriteObject(this.GuestCount);
            writer.WriteObject(this.Reporting);
            writer.WriteObject(this.Royalty);
            writer.WriteBoolean(this.AdvancedCashManagement);
        }
     
        /// <summary>
        /// The flags pass false as the second argument, matching their attributes. The sections and
        /// FirstDayOfWeek pass their current values: on a new instance these are the constructor's
        /// objects and Sunday, the default DayOfWeek.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            this.AllowCashDrawerReassignment = reader.ReadBoolean(nameof(AllowCashDrawerReassignment), false);
            this.AllowCashDrawerUnassignment = reader.ReadBoolean(nameof(AllowCashDrawerUnassignment), false);
            this.DrawerCheckout = reader.ReadObject(nameof(DrawerCheckout), this.DrawerCheckout);
            this.FirstDayOfWeek = reader.ReadEnum(nameof(FirstDayOfWeek), this.FirstDayOfWeek);
            this.GLExport = reader.ReadObject(nameof(GLExport), this.GLExport);
            this.GuestCount = reader.ReadObject(nameof(GuestCount), this.GuestCount);
            this.Reporting = reader.ReadObject(nameof(Reporting), this.Reporting);
            this.Royalty = reader.ReadObject(nameof(Royalty), this.Royalty);
            this.AdvancedCashManagement = reader.ReadBoolean(nameof(AdvancedCashManagement), false);
        }

        /// <summary>
        /// The boolean calls pass false as a third argument, the same value given in the attributes
        /// and in Read.
        /// </summary>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteBoolean(nameof(AllowCashDrawerReassignment), this.AllowCashDrawerReassignment, false);
            writer.WriteBoolean(nameof(AllowCashDrawerUnassignment), this.AllowCashDrawerUnassignment, false);
            writer.WriteObject(nameof(DrawerCheckout), this.DrawerCheckout);
            writer.WriteEnum(nameof(FirstDayOfWeek), this.FirstDayOfWeek);
            writer.WriteObject(nameof(GLExport), this.GLExport);
            writer.WriteObject(nameof(GuestCount), this.GuestCount);
            writer.WriteObject(nameof(Reporting), this.Reporting);
            writer.WriteObject(nameof(Royalty), this.Royalty);
            writer.WriteBoolean(nameof(AdvancedCashManagement), this.AdvancedCashManagement, false);
        }
    }
}
