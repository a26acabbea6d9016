using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// The interface to record various promotion options.
    /// </summary>
    public interface IPromotionOptions : ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Gets or sets a value indicating whether to prompt the user to override a promotion that is already in the order when a new promotion is applied.
        /// </summary>
        bool PromptToOverrideExistingPromo { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to Delete the Promo if the value of the promo is zero.
        /// </summary>
        bool DeleteNoValuePromo { get; set; }

        /// <summary>
        /// Gets or sets the settings for Beanstalk promotions
        /// </summary>
        BeanstalkOptions BeanstalkOptions { get; set; }
    }
}
