namespace Pos.CompCard.Paytronix.Properties
{
    /// <summary>
    /// The plug-in's own strings (Properties/Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("Pos.CompCard.Paytronix.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string CompCardNegativeBalance => ResourceManager.GetString("CompCardNegativeBalance");

        internal static string ContactingCompCardsProcessor => ResourceManager.GetString("ContactingCompCardsProcessor");

        internal static string DiscountsFailed => ResourceManager.GetString("DiscountsFailed");

        internal static string InvalidDiscount => ResourceManager.GetString("InvalidDiscount");

        internal static string InvalidWalletCode => ResourceManager.GetString("InvalidWalletCode");

        internal static string NoItemEligibleForReward => ResourceManager.GetString("NoItemEligibleForReward");

        internal static string NoRewardsOnCard => ResourceManager.GetString("NoRewardsOnCard");

        internal static string NotItemLevelDiscount => ResourceManager.GetString("NotItemLevelDiscount");

        internal static string PaytronixErrorPrefix => ResourceManager.GetString("PaytronixErrorPrefix");
    }
}
