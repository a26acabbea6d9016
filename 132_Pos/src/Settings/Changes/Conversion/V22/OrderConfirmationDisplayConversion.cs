/*
 * Turns a single OrderConfirmationDisplay target into an OrderConfirmationDisplays list. The
 * target is renamed and its TerminalId becomes DefaultTerminalId. The edit then gets the Id of the
 * first display already in settings. When no display exists, the edit becomes a new item with a
 * default name and the next free Id. Execute reloads the per-thread settings from the delegate and
 * returns when they are null.
 */
namespace Pos.Settings.Changes.Conversion.V22
{
    using System;
    using Syrator.Foundation;
    using System.Linq;

    public class OrderConfirmationDisplayConversion : ChangesetConversion
    {
        private readonly Func<ILocationSettings> _getSettings;
        [System.ThreadStatic]
        private static ILocationSettings _settings;

        public OrderConfirmationDisplayConversion(string path, Func<ILocationSettings> getSettings)
            : base(path)
        {
            _getSettings = getSettings;
        }

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            _settings = _getSettings();
            if (_settings == null) return;

            ConvertOCDToList(item);
        }

        private void ConvertOCDToList(Item item)
        {
            if (!(item is TargetItem targetItem)) return;
            // Other targets under the path pass through untouched.
            if (targetItem?.Name != "OrderConfirmationDisplay") return;

            // Without an edit child, the target keeps its old name and is not converted.
            if (!(targetItem.Children.FirstOrDefault(c => c.Type == ItemType.Edit) is EditItem editItem)) return;

            targetItem.Name = "OrderConfirmationDisplays";

            var terminalPropertyItem = editItem.Properties.FirstOrDefault(p => p.Name == "TerminalId");
            if (terminalPropertyItem != null)
            {
                terminalPropertyItem.Name = "DefaultTerminalId";
            }

            // When at least one display already exists, the edit is tied to the first display's Id
            // and stays an edit.
            if (_settings.Options.System.OrderConfirmationDisplays != null && _settings.Options.System.OrderConfirmationDisplays.Count() > 0)
            {
                int ocdId = _settings.Options.System.OrderConfirmationDisplays[0].Id;
                editItem.Properties.Add(new Property
                {
                    Name = "Id",
                    Value = ocdId.ToString()
                });
            }
            else
            {
                // The new item reuses this same Properties list, so the renamed DefaultTerminalId
                // and the added Name and Id all carry over.
                var properties = editItem.Properties;
                properties.Add(new Property
                {
                    Name = "Name",
                    Value = "Order Confirmation Display 1"
                });
                int nextId = _settings.Options.System.OrderConfirmationDisplays.GetNextId();
                properties.Add(new Property
                {
                    Name = "Id",
                    Value = nextId.ToString()
                });
                var newItem = new NewItem
                {
                    Properties = properties
                };
                // Replacing Children drops the edit item and any other children, leaving only the
                // new item. Example: with no displays, the target becomes
                // OrderConfirmationDisplays holding one new item named "Order Confirmation Display
                // 1" with an Id from GetNextId.
                targetItem.Children = new Items
                {
                    newItem
                };
            }
        }
    }
}
