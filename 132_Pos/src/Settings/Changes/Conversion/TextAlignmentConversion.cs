/*
 * On new or edited items, splits a combined TextAlignment property into separate horizontal and
 * vertical properties. The existing property object is renamed to HorizontalTextAlignment and
 * given the horizontal part. A new VerticalTextAlignment property holding the vertical part is
 * appended to the same list.
 */
using System;
using System.Linq;

namespace Pos.Settings.Changes.Conversion
{
    internal class TextAlignmentConversion : ChangesetConversion
    {
        internal TextAlignmentConversion(string path)
            : base(path)
        {
        }

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            // Target and Delete items are left unchanged.
            if (item.Type != ItemType.Edit && item.Type != ItemType.New)
                return;

            var propertiedItem = item as PropertiedItem;
            // SingleOrDefault throws if an item has more than one TextAlignment property. If it
            // has none, there is nothing to split.
            var property = propertiedItem.Properties.SingleOrDefault(i => i.Name == "TextAlignment");
            if (property == null)
                return;

            string horizontalValue, verticalValue;
            // The split runs before anything is changed, so an unsupported value throws and leaves
            // the item as it was.
            SplitTextAlignment(property.Value, out horizontalValue, out verticalValue);
            // Reusing the property object keeps its place in the list, and only the vertical
            // property goes to the end.
            property.Name = "HorizontalTextAlignment";
            property.Value = horizontalValue;
            var verticalProperty = new Property("VerticalTextAlignment", verticalValue);
            propertiedItem.Properties.Add(verticalProperty);
        }

        /// <summary>
        /// Maps each of the nine combined names: the prefix gives the horizontal part, with Middle
        /// becoming Center, and the suffix gives the vertical part. For example, "MiddleBottom"
        /// yields Center and Bottom, written as the enum members' ToString names.
        /// </summary>
        private static void SplitTextAlignment(string textAlignmentValue, out string horizontalValue, out string verticalValue)
        {
            switch (textAlignmentValue)
            {
                case "LeftTop":
                    horizontalValue = Pos.HorizontalAlignmentType.Left.ToString();
                    verticalValue = Pos.VerticalAlignmentType.Top.ToString();
                    break;

                case "LeftCenter":
                    horizontalValue = Pos.HorizontalAlignmentType.Left.ToString();
                    verticalValue = Pos.VerticalAlignmentType.Center.ToString();
                    break;

                case "LeftBottom":
                    horizontalValue = Pos.HorizontalAlignmentType.Left.ToString();
                    verticalValue = Pos.VerticalAlignmentType.Bottom.ToString();
                    break;

                case "MiddleTop":
                    horizontalValue = Pos.HorizontalAlignmentType.Center.ToString();
                    verticalValue = Pos.VerticalAlignmentType.Top.ToString();
                    break;

                case "MiddleCenter":
                    horizontalValue = Pos.HorizontalAlignmentType.Center.ToString();
                    verticalValue = Pos.VerticalAlignmentType.Center.ToString();
                    break;

                case "MiddleBottom":
                    horizontalValue = Pos.HorizontalAlignmentType.Center.ToString();
                    verticalValue = Pos.VerticalAlignmentType.Bottom.ToString();
                    break;

                case "RightTop":
                    horizontalValue = Pos.HorizontalAlignmentType.Right.ToString();
                    verticalValue = Pos.VerticalAlignmentType.Top.ToString();
                    break;

                case "RightCenter":
                    horizontalValue = Pos.HorizontalAlignmentType.Right.ToString();
                    verticalValue = Pos.VerticalAlignmentType.Center.ToString();
                    break;

                case "RightBottom":
                    horizontalValue = Pos.HorizontalAlignmentType.Right.ToString();
                    verticalValue = Pos.VerticalAlignmentType.Bottom.ToString();
                    break;

                // Any other value, including null or a different letter case, throws
                // NotSupportedException.
                default:
                    throw new NotSupportedException();
            }
        }
    }
}
