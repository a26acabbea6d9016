namespace Pos.Loyalty.Generic
{
    /// <summary>
    /// Class to hold reward state for wpf plugins
    /// </summary>
    public class GenericRewardViewModel
    {
        public string Description { get; set; }

        /// <summary>
        /// Used as the key that links a list choice back to its reward, so it should be unique
        /// within Offers.
        /// </summary>
        public string OfferReferenceId { get; set; }

        public bool IsSelected { get; set; }

        public string Name { get; set; }
    }
}
