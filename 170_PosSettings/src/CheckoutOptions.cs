/*
 * Holds the checkout printing and drawer flags, plus lists of tip option lines and contest item
 * groups, as a settings object with two ways to be stored: the DataMember attributes, and the
 * Write and Read overrides for the IWriter and IReader stream. The stream holds the base data
 * first, then the nine flags as booleans, then each list as a count followed by its items. Read
 * must take back exactly what Write produced, in the same order, so a new field has to go at the
 * same spot in both methods.
 */
using Syrator;
using Syrator.Foundation;
using System.Runtime.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Settings
{
    /// <summary>
    /// The flag properties go through SetProperty on set, but the two list properties are plain
    /// auto-properties, so replacing a list does not pass through SetProperty.
    /// </summary>
    [DataContract]
    public class CheckoutOptions : OwnedSettingsObject
    {
        /// <summary>
        /// Write reads each list's Count directly, so both lists must be non-null when Write runs,
        /// and the constructor starts them empty.
        /// </summary>
        public CheckoutOptions()
        {
            PrintTipOptionLines = new List<PrintTipOptionLine>();
            PrintContestItemGroups = new List<PrintContestItemGroup>();
        }

        [DataMember]
        public bool ExcludeZeroAmounts
        {
            get { return _excludeZeroAmounts; }
            set { SetProperty(ref _excludeZeroAmounts, value); }
        }

        [DataMember]
        public bool PrintCheckoutSlip
        {
            get { return _printCheckoutSlip; }
            set { SetProperty(ref _printCheckoutSlip, value); }
        }

        [DataMember]
        public bool UseAlternateDrawerCheckout
        {
            get { return _useAlternateDrawerCheckout; }
            set { SetProperty(ref _useAlternateDrawerCheckout, value); }
        }

        [DataMember]
        public bool PrintTipsReceived
        {
            get { return _printTipsReceived; }
            set { SetProperty(ref _printTipsReceived, value); }
        }

        [DataMember]
        public bool PrintTotalClears
        {
            get { return _printTotalClears; }
            set { SetProperty(ref _printTotalClears, value); }
        }

        [DataMember]
        public bool PrintTotalNoSales
        {
            get { return _printTotalNoSales; }
            set { SetProperty(ref _printTotalNoSales, value); }
        }

        [DataMember]
        public bool PrintTotalVoids
        {
            get { return _printTotalVoids; }
            set { SetProperty(ref _printTotalVoids, value); }
        }

        [DataMember]
        public bool PrintTipPercentage
        {
            get { return _printTipPercentage; }
            set { SetProperty(ref _printTipPercentage, value); }
        }

        [DataMember]
        public List<PrintTipOptionLine> PrintTipOptionLines { get; set; }

        [DataMember]
        public bool PrintContestItemSales
        {
            get { return _printContestItemSales; }
            set { SetProperty(ref _printContestItemSales, value); }
        }

        [DataMember]
        public List<PrintContestItemGroup> PrintContestItemGroups { get; set; }

        /// <summary>
        /// Writes this instance to the writer
        /// </summary>
        /// <param name="writer">The writer to write to</param>
        protected override void Write(IWriter writer)
        {
            // Base data goes first so that the base Read can consume its own part before this
            // class reads its flags.
            base.Write(writer);
            writer.WriteBoolean(_excludeZeroAmounts);
            writer.WriteBoolean(_printCheckoutSlip);
            writer.WriteBoolean(_useAlternateDrawerCheckout);
            writer.WriteBoolean(_printTipsReceived);
            writer.WriteBoolean(_printTotalClears);
            writer.WriteBoolean(_printTotalNoSales);
            writer.WriteBoolean(_printTotalVoids);
            writer.WriteBoolean(_printTipPercentage);
            writer.WriteBoolean(_printContestItemSales);
            // Each list is written as an Int32 count followed by that many objects; for example,
            // two tip lines and no contest groups give 2, two objects, then 0.
            writer.WriteInt32(PrintTipOptionLines.Count);
            foreach (var t in PrintTipOptionLines)
                writer.WriteObject(t);
            writer.WriteInt32(PrintContestItemGroups.Count);
            foreach (var pg in PrintContestItemGroups)
                writer.WriteObject(pg);
        }

        /// <summary>
        /// Reads from the reader, updating the state of this instance
        /// </summary>
        /// <param name="reader">The reader to read from</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Read assigns the backing fields directly rather than going through the property
            // setters, so SetProperty is not invoked during a load.
            _excludeZeroAmounts = reader.ReadBoolean();
            _printCheckoutSlip = reader.ReadBoolean();
            _useAlternateDrawerCheckout = reader.ReadBoolean();
            _printTipsReceived = reader.ReadBoolean();
            _printTotalClears = reader.ReadBoolean();
            _printTotalNoSales = reader.ReadBoolean();
            _printTotalVoids = reader.ReadBoolean();
            _printTipPercentage = reader.ReadBoolean();
            _printContestItemSales = reader.ReadBoolean();
            // The stored count sizes the new list and bounds the loop; a count of zero gives an
            // empty list, and a negative count makes the List constructor throw
            // ArgumentOutOfRangeException.
            var numPrintTipOptionLines = reader.ReadInt32();
            // The list that is read replaces the old list, so any items it held before Read are
            // dropped.
            PrintTipOptionLines = new List<PrintTipOptionLine>(numPrintTipOptionLines);
            for (var i = 0; i < numPrintTipOptionLines; ++i)
            {
                var pt = reader.ReadObject<PrintTipOptionLine>();
                PrintTipOptionLines.Add(pt);
            }
            var numPrintContestItemGroups = reader.ReadInt32();
            PrintContestItemGroups = new List<PrintContestItemGroup>(numPrintContestItemGroups);
            for (var i = 0; i < numPrintContestItemGroups; ++i)
            {
                var pg = reader.ReadObject<PrintContestItemGroup>();
                PrintContestItemGroups.Add(pg);
            }
        }

        /// <summary>
        /// These backing fields are declared in the same order Write and Read use, but only the
        /// order inside those two methods fixes the stream layout.
        /// </summary>
        private bool _excludeZeroAmounts;
        private bool _printCheckoutSlip;
        private bool _useAlternateDrawerCheckout;
        private bool _printTipsReceived;
        private bool _printTotalClears;
        private bool _printTotalNoSales;
        private bool _printTotalVoids;
        private bool _printTipPercentage;
        private bool _printContestItemSales;
    }
}
