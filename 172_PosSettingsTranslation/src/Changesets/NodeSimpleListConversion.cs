using System;
using Pos.Settings.Changes;
using Pos.Settings.Changes.Conversion;

namespace Pos.Settings.Translation.Changesets
{
    using ItemType = Pos.Settings.Changes.ItemType;
    /// <summary>
    /// Represents conversion of NodeList items into string values (and vice versa).
    /// </summary>
    internal class NodeSimpleListConversion: ChangesetConversion
    {
        #region Fields
        
        private readonly bool _fromNodeList;
        private readonly string _itemPropertyName;
        private readonly string _newName;
        private readonly string _oldName;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="NodeSimpleListConversion"/> class.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="oldName">Old name.</param>
        /// <param name="newName">New name.</param>
        /// <param name="itemPropertyName">Name of the item property.</param>
        /// <param name="fromNodeList">if set to <c>true</c> [from node list].</param>
        public NodeSimpleListConversion(string path, string oldName, string newName, string itemPropertyName, bool fromNodeList):base(path)
        {
            _oldName = oldName;
            _newName = newName;
            _itemPropertyName = itemPropertyName;
            _fromNodeList = fromNodeList;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NodeSimpleListConversion" /> class.
        /// </summary>
        /// <param name="oldName">Old name.</param>
        /// <param name="newName">New name.</param>
        /// <param name="itemPropertyName">Name of the item property.</param>
        /// <param name="fromNodeList">if set to <c>true</c> [from node list].</param>
        public NodeSimpleListConversion(string oldName, string newName, string itemPropertyName, bool fromNodeList)
            :this(null, oldName, newName, itemPropertyName, fromNodeList)
        {
        }

        #endregion

        #region Methods

        private void ConvertFromNodeList(Properties properties)
        {
            // A lone Id becomes the simple list value directly.
            if (properties.Count == 1 && properties[0].Name == "Id")
            {
                properties[0].Name = "Value";
                return;
            }

            // With two properties, Id must come first; when the item property is Id the second
            // property is dropped, otherwise Id is dropped.
            if (properties.Count == 2 && properties[0].Name == "Id")
            {
                if (_itemPropertyName == "Id" || properties[1].Name == _itemPropertyName)
                {
                    if (_itemPropertyName == "Id")
                    {
                        properties.RemoveAt(1);
                    }
                    else
                    {
                        properties.RemoveAt(0);
                    }

                    properties[0].Name = "Value";
                    return;
                }
            }

            // Any other shape cannot be mapped to a single Value and aborts the conversion.
            throw new InvalidOperationException("Invalid child item properties");
        }

        private void ConvertToNodeList(Properties properties)
        {
            // A simple list entry must hold exactly one property named Value; anything else
            // throws.
            if (properties.Count != 1)
            {
                throw new InvalidOperationException();
            }

            var property = properties[0];

            if (property.Name != "Value")
            {
                throw new InvalidOperationException();
            }

            string id = GetIdValue(property.Value);

            // Id goes in at position 0 so the result has the Id-first order that
            // ConvertFromNodeList expects.
            properties.Insert(0, new Property("Id", id));
            property.Name = _itemPropertyName;
        }

        /// <summary>
        /// Executes the translation logic on the specified item within the specified context.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="context">The context.</param>
        public override void Execute(Changes.Item item, ChangesetConverterContext context)
        {
            if (item.Type == ItemType.Target)
            {
                var targetItem = (TargetItem)item;

                if (targetItem.Name == _oldName)
                {
                    targetItem.Name = _newName;

                    foreach (var child in targetItem.Children)
                    {
                        // Only Add and Delete children are converted; any other child type throws
                        // rather than passing through unconverted.
                        if (child.Type == ItemType.New || child.Type == ItemType.Delete)
                        {
                            // The children are assumed to be propertied items; a child that is not
                            // one fails here with a null reference.
                            var properties = (child as PropertiedItem).Properties;

                            if (_fromNodeList)
                            {
                                ConvertFromNodeList(properties);
                            }
                            else
                            {
                                ConvertToNodeList(properties);
                            }
                        }
                        else
                        {
                            throw new NotSupportedException();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Integer keys are kept as they are; GUIDs and other strings are reduced to a non-negative
        /// hash, so different keys can map to the same Id.
        /// </summary>
        private string GetIdValue(string keyValue)
        {
            int keyInt;
            Guid keyGuid;

            if (int.TryParse(keyValue, out keyInt))
            {
                return keyValue;
            }

            if (Guid.TryParse(keyValue, out keyGuid))
            {
                // Math.Abs throws OverflowException when the hash is int.MinValue.
                return Math.Abs(keyGuid.GetHashCode()).ToString();
            }

            return Math.Abs(keyValue.GetHashCode()).ToString();
        }

        #endregion
    }
}
