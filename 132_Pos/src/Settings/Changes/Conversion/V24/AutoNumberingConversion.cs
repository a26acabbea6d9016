using System.Linq;
using System;

using Pos.Settings.Changes.Conversion.V24;

namespace Pos.Settings.Changes.Conversion.V24
{
    /// <summary>
    /// Represents the conversions the boiler plate conversions need to be worked into to handle
    /// <see cref="AutoNumberingConversion"/>.
    /// </summary>
    internal class AutoNumberingConversion : ChangesetConversion
    {
        private readonly Func<ILocationSettings> _getSettings;
        private readonly Func<Changeset> _getChangeset;
        [ThreadStatic]
        private static ILocationSettings _settings;
        [ThreadStatic]
        private static Changeset _changeset;
        private bool _isNewTargetItem;

        /// <summary>
        /// Constructs an instance of <see cref="AutoNumberingConversion"/>.
        /// </summary>
        /// <param name="path"> The path of the element in the changeset this conversion runs on.</param>
        /// <param name="getSettings">The settings.</param>
        /// <param name="getChangeset">The changeset.</param>
        public AutoNumberingConversion(string path, Func<ILocationSettings> getSettings, Func<Changeset> getChangeset) : base(path)
        {
            _getSettings = getSettings;
            _getChangeset = getChangeset;
        }

        #region ChangesetConversion Overrides
        
        /// <summary>
        /// The conversion needs both the settings and the changeset; if either is null the item is
        /// left untouched.
        /// </summary>
        public override void Execute(Item item, ChangesetConverterContext context)
        {
            _settings = _getSettings();
            _changeset = _getChangeset();
            if (_settings is null || _changeset is null)
            {
                return;
            }
            ConvertAutoNumberingOptions(item);
        }

        #endregion ChangesetConversion Overrides

        #region From24 Conversions

        /// <summary>
        /// Move the Auto numbering highest assigned numbers from <see cref="ItemGroup"/> to <see cref="ItemGroupAutoNumbering"/>.
        /// </summary>
        /// <param name="item">The xml <see cref="Item"/>.</param>
        private void ConvertAutoNumberingOptions(Item item)
        {
            // Renames the target and rebuilds its children, keeping each child's ItemGroupId,
            // AutoNumberPrefix and Id.
            var targetItem = item as TargetItem;
            if (targetItem is null)
            {
                return;
            }
            
            var itemsTargetItem = targetItem.Children;
        
            //Set to correct entity for this conversion
            targetItem.Name = "ItemGroupAutoNumberings";

            var binItems = new Items { };

            foreach (var targetChild in itemsTargetItem)
            {
                // On any non-New child the method returns early. The target has already been
                // renamed, but its children are left as they were.
                if (targetChild.Type != ItemType.New)
                {
                    return;
                }

                var ingredient = targetChild as NewItem;

                var ingredientIdProperty = ingredient.Properties.FirstOrDefault(x => x.Name == "ItemGroupId");
                if (ingredientIdProperty is not null)
                {
                    var ingredientAutoNumberPrefixProperty = ingredient.Properties.FirstOrDefault(x => x.Name == "AutoNumberPrefix");
                    if (ingredientAutoNumberPrefixProperty is null)
                    {
                        // A child without AutoNumberPrefix, or with an ItemGroupId that is missing
                        // or parses to 0, also ends the method before the children are replaced.
                        return;
                    }

                    // A value that does not parse yields 0, so it is treated the same as a zero
                    // id.
                    int.TryParse(ingredientIdProperty.Value, out int ingredientId);
                    if (ingredientId == 0)
                    {
                        return;
                    }

                    var idProperty = ingredient.Properties.FirstOrDefault(x => x.Name == "Id");

                    var properties = ingredient.Properties;
                    // The child's existing list is cleared and only these properties are added
                    // back to it.
                    properties.Clear();
                    properties.Add(new Property("ItemGroupId", ingredientIdProperty.Value));
                    properties.Add(new Property("AutoNumberPrefix", ingredientAutoNumberPrefixProperty.Value));
                    properties.Add(new Property("Id", idProperty.Value));

                    var result = new NewItem
                    {
                        Properties = properties
                    };

                    binItems.Add(result);
                }
                else
                {
                    return;
                }
            }
            // The children are replaced only when every child passed the checks above.
            targetItem.Children = binItems;
        }

        /// <summary>
        /// Create a target item in changeset if missing.
        /// </summary>
        /// <param name="entityName">The entity name.</param>
        /// <returns>The <see cref="TargetItem"/>.</returns>
        private TargetItem CreateTargetItem(string entityName)
        {
            // Returns the existing top-level target with this name, or a new empty one that is not
            // added to the changeset; _isNewTargetItem records which.
            var result = (TargetItem)_changeset.Items.FirstOrDefault(x => x.Type == ItemType.Target && ((TargetItem)x).Name.Equals(entityName));
            _isNewTargetItem = false;
            if (result is null)
            {
                _isNewTargetItem = true;
                result = new TargetItem(entityName) { Children = new Items() };
            }
            return result;
        }

        #endregion From24 Conversions
    }
}
