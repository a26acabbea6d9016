/*
 * Moves printer location data between a single Path property and the trio PrinterPath,
 * TcpIpAddress and WindowsName on new and edit items, in the direction fixed at construction.
 * Splitting renames Path to PrinterPath and adds the other two with the same value. Collapsing
 * keeps one of the three present properties, fills it when empty from a partner in the order
 * PrinterPath, TcpIpAddress, WindowsName, removes the rest and renames the survivor to Path. Other
 * item types pass untouched, and the base gets a null path.
 */
using System.Collections.Generic;
using Pos.Settings.Changes;
using Pos.Settings.Changes.Conversion;

namespace Pos.Settings.Translation.Changesets
{
    using ItemType = Pos.Settings.Changes.ItemType;
    /// <summary>
    /// Represents conversion of Printer Path across the Node Enum changes.
    /// </summary>
    internal class PrinterPathConversion: ChangesetConversion
    {
        #region Fields

        /// <summary>
        /// True splits Path into three properties; false collapses the three into Path.
        /// </summary>
        private readonly bool _fromNode;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="PrinterPathConversion" /> class.
        /// </summary>
        /// <param name="fromNode">if set to <c>true</c> [from node].</param>
        internal PrinterPathConversion(bool fromNode)
            : base(null)
        {
            _fromNode = fromNode;
        }

        #endregion

        #region Methods

        private void ConvertFromNode(PropertiedItem propertiedItem)
        {
            // Only the first Path property is taken; the break stops the scan there.
            Property pathProperty = null;

            foreach (var property in propertiedItem.Properties)
            {
                if (property.Name == "Path")
                {
                    pathProperty = property;
                    break;
                }
            }

            // Without a Path property nothing is added, so the item stays as it was.
            if (pathProperty != null)
            {
                pathProperty.Name = "PrinterPath";
                // Both added properties copy the same value: Path "X" yields PrinterPath,
                // TcpIpAddress and WindowsName all "X".
                propertiedItem.Properties.Add(new Property("TcpIpAddress", pathProperty.Value));
                propertiedItem.Properties.Add(new Property("WindowsName", pathProperty.Value));
            }
        }

        private void ConvertToNode(PropertiedItem propertiedItem)
        {
            Property printerPathProperty = null;
            Property tcpIpAddressProperty = null;
            Property windowsNameProperty = null;

            // No break here: the whole list is scanned, and if a name repeats the last match wins.
            foreach (var property in propertiedItem.Properties)
            {
                if (property.Name == "PrinterPath")
                {
                    printerPathProperty = property;
                }
                else if (property.Name == "TcpIpAddress")
                {
                    tcpIpAddressProperty = property;
                }
                else if (property.Name == "WindowsName")
                {
                    windowsNameProperty = property;
                }
            }

            // None of the three present means this is not printer data, and the item is left
            // alone.
            if (printerPathProperty == null && tcpIpAddressProperty == null && windowsNameProperty == null)
            {
                return;
            }

            // Trace: PrinterPath "", TcpIpAddress "", WindowsName "W" gives TcpIpAddress "W", then
            // PrinterPath "W", leaving one Path "W"; a non-empty PrinterPath survives whatever the
            // others hold.
            if (printerPathProperty != null && tcpIpAddressProperty != null && windowsNameProperty != null)
            {
                if (string.IsNullOrEmpty(tcpIpAddressProperty.Value))
                {
                    tcpIpAddressProperty.Value = windowsNameProperty.Value;
                }

                // The objects were captured before removal, so their values stay readable after
                // they leave the list.
                propertiedItem.Properties.Remove(windowsNameProperty);

                if (string.IsNullOrEmpty(printerPathProperty.Value))
                {
                    printerPathProperty.Value = tcpIpAddressProperty.Value;
                }

                propertiedItem.Properties.Remove(tcpIpAddressProperty);
                printerPathProperty.Name = "Path";

                return;
            }

            // For each pair, an empty survivor is filled from its partner before the partner is
            // removed.
            if (printerPathProperty != null && tcpIpAddressProperty != null)
            {
                if (string.IsNullOrEmpty(printerPathProperty.Value))
                {
                    printerPathProperty.Value = tcpIpAddressProperty.Value;
                }

                propertiedItem.Properties.Remove(tcpIpAddressProperty);
                printerPathProperty.Name = "Path";

                return;
            }

            if (printerPathProperty != null && windowsNameProperty != null)
            {
                if (string.IsNullOrEmpty(printerPathProperty.Value))
                {
                    printerPathProperty.Value = windowsNameProperty.Value;
                }

                propertiedItem.Properties.Remove(windowsNameProperty);
                printerPathProperty.Name = "Path";

                return;
            }

            // Without PrinterPath, TcpIpAddress is the survivor and becomes Path.
            if (tcpIpAddressProperty != null && windowsNameProperty != null)
            {
                if (string.IsNullOrEmpty(tcpIpAddressProperty.Value))
                {
                    tcpIpAddressProperty.Value = windowsNameProperty.Value;
                }

                propertiedItem.Properties.Remove(windowsNameProperty);
                tcpIpAddressProperty.Name = "Path";

                return;
            }

            // A lone property is only renamed, even if its value is empty.
            if (printerPathProperty != null)
            {
                printerPathProperty.Name = "Path";
                return;
            }

            if (tcpIpAddressProperty != null)
            {
                tcpIpAddressProperty.Name = "Path";
                return;
            }

            // Reaching here means only WindowsName exists; the earlier all-null check guarantees
            // it is not null.
            windowsNameProperty.Name = "Path";
        }

        /// <summary>
        /// Executes the translation logic on the specified item within the specified context.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="context">The context.</param>
        public override void Execute(Changes.Item item, ChangesetConverterContext context)
        {
            // The cast requires New and Edit items to be PropertiedItem; items of any other type
            // are skipped.
            if (item.Type == ItemType.New || item.Type == ItemType.Edit)
            {
                var propertiedItem = (PropertiedItem)item;

                if (_fromNode)
                {
                    ConvertFromNode(propertiedItem);
                }
                else
                {
                    ConvertToNode(propertiedItem);
                }
            }
        }

        #endregion
    }
}
