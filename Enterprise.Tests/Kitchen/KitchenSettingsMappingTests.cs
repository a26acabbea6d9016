using Pos;
using Pos.Kitchen.Extensions;
using Pos.Kitchen.Interfaces.Enums;
using Xunit;

namespace Enterprise.Tests.Kitchen
{
    /// <summary>
    /// The kitchen queue settings as the kitchen screen reads them: where the key ingredient
    /// summary stands (none hides it, left and right narrow the order cards), and how subsequent
    /// items are placed (the default, end of queue, included).
    /// </summary>
    public class KitchenSettingsMappingTests
    {
        [Theory]
        [InlineData(KeyIngredientSummaryDisplayLocation.None, KeyIngredientLocations.None)]
        [InlineData(KeyIngredientSummaryDisplayLocation.Left, KeyIngredientLocations.Left)]
        [InlineData(KeyIngredientSummaryDisplayLocation.Right, KeyIngredientLocations.Right)]
        [InlineData(KeyIngredientSummaryDisplayLocation.Brands, KeyIngredientLocations.Brands)]
        public void KeyIngredientSummaryKeepsItsLocation(KeyIngredientSummaryDisplayLocation setting, KeyIngredientLocations expected)
        {
            Assert.Equal(expected, setting.ToKitchenKeyIngredientLocation());
        }

        [Fact]
        public void EveryPrioritizeSubsequentItemsSettingIsMapped()
        {
            Assert.Equal(PrioritizeSubsequentItemType.EndOfQueue, new KitchenQueue().PrioritizeSubsequentItems.ToKitchenPrioritizeSubsequentItemType());
            Assert.Equal(PrioritizeSubsequentItemType.OneItemOnly, PrioritizeSubsequentItems.OneItemOnly.ToKitchenPrioritizeSubsequentItemType());
        }
    }
}
