/*
 * Fills in display defaults for each modifier under a modifier group's Items target when location
 * settings are present. Execute reads the settings through the converter's getter and returns on
 * null. The static helper then walks the Items children and, for each edited or new modifier, adds
 * a ButtonStyle property and TextColor and BackgroundColor targets only where they are missing.
 * Existing values are never overwritten, so a second run adds nothing more.
 */
using System;
using System.Linq;

using Pos.Settings.Changes.Conversion.V15;

namespace Pos.Settings.Changes.Conversion.V15
{
    /// <summary>
    /// Represents the conversions the boiler plate conversions need to be worked into to handle
    /// <see cref="ModifierGroupItemConversion"/>.
    /// </summary>
    public class ModifierGroupItemConversion : ChangesetConversion
    {
        private readonly Func<ILocationSettings> _getSettings;
        [ThreadStatic]
        private static ILocationSettings _settings;

        public ModifierGroupItemConversion(string path, Func<ILocationSettings> getSettings) : base(path)
        {
            _getSettings = getSettings;
        }

        #region ChangesetConversion Overrides

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            _settings = _getSettings();

            if (_settings is null)
            {
                return;
            }

            AddNewProperties(item);
        }

        #endregion ChangesetConversion Overrides

        #region From14To15 Conversions

        private static void AddNewProperties(Item item)
        {
            if (item.Type is ItemType.Edit or ItemType.New)
            {
                var parent = (ParentItem)item;

                if (parent.Children.Count == 0)
                {
                    return;
                }

                // Looks for the first child that is a TargetItem named Items. The as-cast keeps
                // non-target children from matching, and a group without such a target is left as
                // it is.
                if (parent.Children.FirstOrDefault(i => (i as TargetItem)?.Name == "Items") is not TargetItem
                    targetItem)
                {
                    return;
                }

                if (targetItem.Children.Count == 0)
                {
                    return;
                }

                foreach (var child in targetItem.Children)
                {
                    // Delete children and other types inside Items are skipped; Edit and New
                    // children are cast to ParentItem.
                    if (child.Type is ItemType.Edit or ItemType.New)
                    {
                        var modifierItem = (ParentItem)child;

                        var buttonStyleProperty = modifierItem.Properties.FirstOrDefault(i => i.Name == "ButtonStyle");
                        if (buttonStyleProperty is null)
                        {
                            // Added only when no ButtonStyle exists, so an existing style is kept
                            // whatever its value.
                            modifierItem.Properties.Add(new Property("ButtonStyle", "Gradient"));
                        }

                        if (modifierItem.Children.FirstOrDefault(i => (i as TargetItem)?.Name == "TextColor") is
                            not TargetItem textColorTargetItem)
                        {
                            // The default text color is a single new child with A, B, G and R all
                            // set to "255".
                            textColorTargetItem = new TargetItem("TextColor")
                            {
                                Children = new Items
                                {
                                    new NewItem(new Properties
                                    {
                                        new Property("A", "255"),
                                        new Property("B", "255"),
                                        new Property("G", "255"),
                                        new Property("R", "255")
                                    })
                                }
                            };
                            // Added to the modifier's own children, alongside any targets it
                            // already has.
                            modifierItem.Children.Add(textColorTargetItem);
                        }

                        if (modifierItem.Children.FirstOrDefault(i => (i as TargetItem)?.Name == "BackgroundColor") is
                            not TargetItem backgroundColorTargetItem)
                        {
                            // The default background color uses A "255", B "180", G "130" and R
                            // "70". As with TextColor, an existing BackgroundColor target is kept
                            // even if its contents differ.
                            backgroundColorTargetItem = new TargetItem("BackgroundColor")
                            {
                                Children = new Items
                                {
                                    new NewItem(new Properties
                                    {
                                        new Property("A", "255"),
                                        new Property("B", "180"),
                                        new Property("G", "130"),
                                        new Property("R", "70")
                                    })
                                }
                            };
                            modifierItem.Children.Add(backgroundColorTargetItem);
                        }
                    }
                }
            }
        }

        #endregion From14To15 Conversions
    }
}
