/*
 * List of PromotionEligibleItemGroup with no members beyond SerializableObjectList.
 */
using System.Xml.Serialization;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
    public class PromotionEligibleItemGroups : SerializableObjectList<PromotionEligibleItemGroup>
    {
    }
}
