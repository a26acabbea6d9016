/*
 * Upgrades location settings from format 9 to 10. The nested version-9 shapes for printer groups,
 * together with VideoGroup9 and its override types, describe the old XML. Execute uses them to
 * read destination overrides from the raw xml and rebuild them as current overrides on the loaded
 * groups, matched by group Id. Two further steps work only on loaded settings: some
 * ordering-terminal barcode reader types are reset to None, and delivery-driver jobs are made
 * dispatchers. Every step sets the shared _changed flag, which Execute returns.
 */
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;
using Syrator.Hardware;
using Pos.Clients;

namespace Pos.Settings.Conversion
{
    using Job = Pos.Job;

    internal class From9To10Converter : ISettingsConverter
    {
        /// <summary>
        /// Version-9 destination override holding one destination Id and the printer ids used for
        /// it. The binary Read and Write handle DestinationId and then PrinterIds in the same
        /// order, so the two must change together.
        /// </summary>
        public class PrinterGroupDestinationOverride9 : ISerialize, IXmlSerialize
        {
            public int DestinationId { get; set; }
            public IdList PrinterIds { get; set; }

            public PrinterGroupDestinationOverride9()
            {
                // Starts with an empty list so the XML read, which passes the current PrinterIds
                // as its fallback, never falls back to null.
                PrinterIds = new IdList();
            }

            void ISerialize.Read(IReader reader)
            {
                DestinationId = reader.ReadInt32();
                PrinterIds = reader.ReadObject<IdList>();
            }

            void ISerialize.Write(IWriter writer)
            {
                writer.WriteInt32(DestinationId);
                writer.WriteObject(PrinterIds);
            }

            void IXmlSerialize.Read(IXmlReader reader)
            {
                DestinationId = reader.ReadInt32("DestinationId", DestinationId);
                PrinterIds = reader.ReadInt32List("PrinterIds", "PrinterId", PrinterIds);
            }

            void IXmlSerialize.Write(IXmlWriter writer)
            {
                writer.WriteInt32("DestinationId", DestinationId);
                writer.WriteInt32List("PrinterIds", "PrinterId", PrinterIds);
            }
        }

        /// <summary>
        /// List form of the version-9 overrides; the binary layout is a count followed by that many
        /// objects.
        /// </summary>
        public class PrinterGroupDestinationOverrides9 : List<PrinterGroupDestinationOverride9>, ISerialize, IXmlSerialize
        {
            void ISerialize.Read(IReader reader)
            {
                int c = reader.ReadInt32();

                // Capacity is sized to the count up front; a negative count makes the Capacity
                // setter throw ArgumentOutOfRangeException, and a count of 0 leaves the list
                // empty.
                Capacity = c;
                for (int i = 0; i < c; i++)
                {
                    var value = reader.ReadObject<PrinterGroupDestinationOverride9>();
                    Add(value);
                }
            }

            void ISerialize.Write(IWriter writer)
            {
                writer.WriteInt32(Count);
                foreach (PrinterGroupDestinationOverride9 value in this)
                {
                    writer.WriteObject(value);
                }
            }

            void IXmlSerialize.Read(IXmlReader reader)
            {
                // In XML each item is a DestinationOverride element read into this list.
                reader.ReadObjectListItems("DestinationOverride", this);
            }

            void IXmlSerialize.Write(IXmlWriter writer)
            {
                writer.WriteObjectListItems("DestinationOverride", this);
            }
        }

        /// <summary>
        /// Version-9 printer group that adds printer ids and the override list to the
        /// SettingsObjectBase members, including the Id used to find the loaded group.
        /// </summary>
        public class PrinterGroup9 : SettingsObjectBase
        {
            public IdList PrinterIds { get; set; }
            public PrinterGroupDestinationOverrides9 DestinationOverrides { get; set; }

            public PrinterGroup9() : base()
            {
                PrinterIds = new IdList();
                DestinationOverrides = new PrinterGroupDestinationOverrides9();
            }

            /// <summary>
            /// Binary order is the base members, then PrinterIds, then DestinationOverrides, and
            /// Write mirrors it.
            /// </summary>
            protected override void Read(IReader reader)
            {
                base.Read(reader);
                PrinterIds = reader.ReadObject<IdList>();
                DestinationOverrides = reader.ReadObject<PrinterGroupDestinationOverrides9>();
            }

            protected override void Write(IWriter writer)
            {
                base.Write(writer);
                writer.WriteObject(PrinterIds);
                writer.WriteObject(DestinationOverrides);
            }

            protected override void Read(IXmlReader reader)
            {
                base.Read(reader);
                PrinterIds = reader.ReadInt32List("PrinterIds", "PrinterId", PrinterIds);
                DestinationOverrides = reader.ReadObject("DestinationOverrides", DestinationOverrides);
            }

            protected override void Write(IXmlWriter writer)
            {
                base.Write(writer);
                writer.WriteInt32List("PrinterIds", "PrinterId", PrinterIds);
                writer.WriteObject("DestinationOverrides", DestinationOverrides);
            }
        }

        /// <summary>
        /// Groups are keyed by Id. XmlSerializeKey names the Id attribute, and the XML read keys
        /// each item by its Id. The binary layout is a leading count followed by key and object
        /// pairs, and Add throws ArgumentException if a key appears twice.
        /// </summary>
        [XmlSerializeKey("Id")]
        public class PrinterGroups9 : Dictionary<int, PrinterGroup>, ISerialize, IXmlSerialize
        {
            void ISerialize.Read(IReader reader)
            {
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    var key = reader.ReadInt32();
                    var value = reader.ReadObject<PrinterGroup>();
                    Add(key, value);
                }
            }

            void ISerialize.Write(IWriter writer)
            {
                writer.WriteInt32(Count);
                foreach (var item in this)
                {
                    int k = item.Key;
                    writer.WriteInt32(k);
                    PrinterGroup v = item.Value;
                    writer.WriteObject(v);
                }
            }

            void IXmlSerialize.Read(IXmlReader reader)
            {
                reader.ReadObjectDictionaryItems("PrinterGroup", (PrinterGroup k) => k.Id, this);
            }

            void IXmlSerialize.Write(IXmlWriter writer)
            {
                writer.WriteObjectDictionaryItems("PrinterGroup", (IDictionary<int, PrinterGroup>)this);
            }
        }
        /// <summary>
        /// Accumulated by every step and returned by Execute; nothing in this class clears it.
        /// </summary>
        private bool _changed;

        /// <summary>
        /// The xml is parsed once, and only the two override steps read from it; the barcode and
        /// job steps change the loaded settings directly.
        /// </summary>
        public bool Execute(ILocationSettings settings, string xml)
        {
            var xmlReader = new Syrator.Foundation.XmlReader();
            xmlReader.Load(xml);

            UpdatePrinterGroupDestinationOverrides(settings, xmlReader);
            UpdateVideoGroupDestinationOverrides(settings, xmlReader);
            CorrectBarcodeReaders(settings);
            UpdateJobsForDeliveryDispatcher(settings);
            return _changed;
        }

        /// <summary>
        /// Ordering terminals whose reader type is Default, KeyboardEmulation or DeviceMagicWand
        /// are reset to None; other reader types and other terminal kinds stay as they are.
        /// </summary>
        private void CorrectBarcodeReaders(ILocationSettings settings)
        {
            var barcodeReaders = settings.Terminals.Values.OfType<OrderingTerminal>();
            foreach (OrderingTerminal terminal in barcodeReaders)
            {
                if (terminal.BarCodeReaderType == BarCodeReaderType.Default ||
                    terminal.BarCodeReaderType == BarCodeReaderType.KeyboardEmulation ||
                    terminal.BarCodeReaderType == BarCodeReaderType.DeviceMagicWand)
                {
                    terminal.BarCodeReaderType = BarCodeReaderType.None;
                    _changed = true;
                }
            }
        }

        private void UpdateJobsForDeliveryDispatcher(ILocationSettings settings)
        {
            // Every job flagged as a delivery driver is also made a delivery dispatcher, and
            // IsDeliveryDriver itself stays set.
            IEnumerable<Job> deliveryDrivers = settings.Jobs.Values.Where(i => i.IsDeliveryDriver);
            foreach (Job job in deliveryDrivers)
            {
                job.IsDeliveryDispatcher = true;
                _changed = true;
            }
        }

        private void UpdatePrinterGroupDestinationOverrides(ILocationSettings settings, Syrator.Foundation.XmlReader xmlReader)
        {
            // Reads each PrinterGroup from the PrinterGroups list of the version-9 XML; a null
            // result means there is no list to convert.
            List<PrinterGroup9> printerGroups = xmlReader.ReadObjectList<List<PrinterGroup9>, PrinterGroup9>("PrinterGroups", "PrinterGroup", null);
            if (printerGroups != null)
            {
                foreach (PrinterGroup9 printerGroup in printerGroups)
                {
                    // Override Ids restart at 1 for each group, so a group with two legacy
                    // overrides gets Id 1 named "Override 1" and Id 2 named "Override 2".
                    int overrideCounter = 1;
                    // The legacy group is matched to the loaded group with the same Id, and the
                    // rebuilt overrides are appended to that group's Overrides.
                    PrinterGroup currentPrinterGroup = settings.PrinterGroups.GetById(printerGroup.Id);
                    if (printerGroup.DestinationOverrides.Count > 0 && currentPrinterGroup.Overrides.Count == printerGroup.DestinationOverrides.Count)
                    {
                        break;
                    }
                    foreach (PrinterGroupDestinationOverride9 groupOverride in printerGroup.DestinationOverrides)
                    {
                        // Each new override takes the legacy DestinationId and PrinterIds; only
                        // the Id and Name are generated.
                        var newGroupOverride = new PrinterGroupDestinationOverride
                        {
                            DestinationId = groupOverride.DestinationId,
                            Id = overrideCounter,
                            Name = $"Override {overrideCounter}",
                            PrinterIds = groupOverride.PrinterIds
                        };
                        overrideCounter++;
                        currentPrinterGroup.Overrides.Add(newGroupOverride);
                        _changed = true;
                    }
                }
            }
        }

        /// <summary>
        /// Performs the same conversion as for printer groups, reading VideoGroup9 items from the
        /// VideoGroups list and carrying KitchenQueueIds over in place of printer ids; Ids again
        /// restart at 1 for each group.
        /// </summary>
        private void UpdateVideoGroupDestinationOverrides(ILocationSettings settings, Syrator.Foundation.XmlReader xmlReader)
        {
            List<VideoGroup9> videoGroups = xmlReader.ReadObjectList<List<VideoGroup9>, VideoGroup9>("VideoGroups", "VideoGroup", null);
            if (videoGroups != null)
            {
                foreach (VideoGroup9 videoGroup in videoGroups)
                {
                    int overrideCounter = 1;
                    VideoGroup currentVideoGroup = settings.VideoGroups.GetById(videoGroup.Id);
                    if (videoGroup.DestinationOverrides.Count > 0 && currentVideoGroup.Overrides.Count == videoGroup.DestinationOverrides.Count)
                    {
                        break;
                    }
                    foreach (VideoGroupDestinationOverride9 groupOverride in videoGroup.DestinationOverrides)
                    {
                        var newGroupOverride = new VideoGroupDestinationOverride
                        {
                            DestinationId = groupOverride.DestinationId,
                            Id = overrideCounter,
                            Name = $"Override {overrideCounter}",
                            KitchenQueueIds = groupOverride.KitchenQueueIds
                        };
                        overrideCounter++;
                        currentVideoGroup.Overrides.Add(newGroupOverride);
                        _changed = true;
                    }
                }
            }
        }
    }
}
