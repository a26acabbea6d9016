/*
 * Moves DialogPlacementType from the TipAndSignature payment options item onto each register
 * terminal in the changeset's Terminals target. Execute reloads the per-thread settings and
 * changeset from the delegates and skips the item when settings are null. ConvertToNewProperties
 * removes the property and then finds or creates a top-level Terminals target. For each Register
 * terminal in settings, it adds the value to a matching edit or new item, or adds a fresh edit
 * item. A newly created target is appended to the changeset at the end.
 */
namespace Pos.Settings.Changes.Conversion.V21
{

    using System;
    using Syrator.Foundation;
    using System.Linq;
    using Pos.Clients;

    public class TipAndSignatureDialogPlacementConversion : ChangesetConversion
    {
        private readonly Func<Changeset> _getChangeset;
        private readonly Func<ILocationSettings> _getSettings;
        [System.ThreadStatic]
        private static Changeset _changeset;
        [System.ThreadStatic]
        private static ILocationSettings _settings;
        private readonly string _propNameForDialogPlacementType = "DialogPlacementType";

        public TipAndSignatureDialogPlacementConversion(string path, Func<ILocationSettings> getSettings, Func<Changeset> getChangeset)
            : base(path)
        {
            _getSettings = getSettings;
            _getChangeset = getChangeset;
        }

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            _settings = _getSettings();
            _changeset = _getChangeset();

            // Only settings are checked here. The changeset is dereferenced later, so this path
            // needs the changeset delegate to return non-null.
            if (_settings == null)
            {
                return;
            }

            ConvertToNewProperties(item);
        }

        private void ConvertToNewProperties(Item item)
        {
            if (item.Type == ItemType.Delete)
            {
                return;
            }

            PropertiedItem editItem = item as PropertiedItem;
            if (editItem == null)
            {
                return;
            }

            // Without DialogPlacementType the item is left unchanged, so a second run finds
            // nothing to move.
            Property dpTypeProperty = editItem.Properties.FirstOrDefault(p => p.Name == _propNameForDialogPlacementType);
            if (dpTypeProperty == null)
            {
                return;
            }

            var dialogPlacementType = dpTypeProperty.Value;

            // The property is removed before the terminal loop, and the value captured above is
            // what every terminal receives.
            editItem.Properties.Remove(dpTypeProperty);
            var foundTargetItem = true;
            // The && short-circuits, so the cast to TargetItem is attempted only on items whose
            // Type is Target.
            TargetItem target = _changeset.Items.FirstOrDefault(x => x.Type == ItemType.Target && ((TargetItem)x).Name == "Terminals") as TargetItem;
            if (target == null)
            {
                foundTargetItem = false;
                target = new TargetItem("Terminals");
            }

            // Only terminals of type Register are touched; other terminals get no
            // DialogPlacementType.
            foreach (var settingsTerminal in _settings.Terminals.Where(t => t.Value.TerminalType == TerminalType.Register))
            {
                var terminalIdProperty = new Property("Id", settingsTerminal.Value.Id.ToString());
                var dialogPlacementTypeProperty = new Property(_propNameForDialogPlacementType, dialogPlacementType);

                // The match is on any property whose value equals the terminal's dictionary key as
                // text, not on a property named Id. Example: key 4 matches an edit item with any
                // property valued "4".
                var terminalUpdate = target.Children.FirstOrDefault(c =>
                {
                    if (c.Type == ItemType.Edit)
                    {
                        var editChild = c as EditItem;
                        if (editChild == null)
                        {
                            return false;
                        }

                        return editChild.Properties.Any(p => p.Value == settingsTerminal.Key.ToString());
                    }
                    return false;
                }) as EditItem;

                var terminalAdd = target.Children.FirstOrDefault(c =>
                {
                    if (c.Type == ItemType.New)
                    {
                        var newChild = c as NewItem;
                        if (newChild == null)
                        {
                            return false;
                        }

                        return newChild.Properties.Any(p => p.Value == settingsTerminal.Key.ToString());
                    }

                    return false;
                }) as NewItem;

                // A newly created target has no children, so every register terminal gets a new
                // edit item carrying Id and DialogPlacementType. The same happens for terminals
                // with no matching child in an existing target.
                if (!foundTargetItem || (terminalAdd == null && terminalUpdate == null))
                {
                    Properties properties = new Properties();
                    properties.Add(terminalIdProperty);
                    properties.Add(dialogPlacementTypeProperty);
                    target.Children.Add(new EditItem(properties));
                }

                // When both a new item and an edit item match, both receive the same Property
                // instance.
                terminalAdd?.Properties.Add(dialogPlacementTypeProperty);
                terminalUpdate?.Properties.Add(dialogPlacementTypeProperty);
            }

            // The created target is appended once, after the loop, already holding one edit item
            // per register terminal.
            if (!foundTargetItem)
            {
                _changeset.Items.Add(target);
            }

        }
    }
}
