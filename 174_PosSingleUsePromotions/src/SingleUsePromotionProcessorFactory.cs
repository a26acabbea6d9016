/*
 * Builds the provider for the configured promotion processor and is exposed as a lazily created,
 * process-wide instance. For Beanstalk it builds two REST providers, member offers and serialized
 * coupons, from the same BeanstalkOptions credentials, URL and port, and wraps them in the
 * length-based router. Each Create call builds new providers and clients; only the factory itself
 * is shared.
 */
using System;

namespace Pos.SingleUsePromotions
{
    public class SingleUsePromotionProcessorFactory : ISingleUsePromotionProcessorFactory
    {
        /// <summary>
        /// Lazy&lt;T&gt; in its default mode creates the instance once, in a thread-safe way, on
        /// the first read of Instance.
        /// </summary>
        private static readonly Lazy<SingleUsePromotionProcessorFactory> _singleton = new Lazy<SingleUsePromotionProcessorFactory>(
            () => { return new SingleUsePromotionProcessorFactory(); });

        /// <summary>
        ///     Gets the factory instance.
        /// </summary>
        /// <value>
        ///     The factory instance.
        /// </value>
        public static SingleUsePromotionProcessorFactory Instance => _singleton.Value;

        /// <summary>
        ///     Creates the specified single use promotions service.
        /// </summary>
        /// <param name="processor">Name of the single use promotions service.</param>
        /// <param name="options">The options.</param>
        /// <returns></returns>
        /// <exception cref="Pos.Groups.SingleUsePromotionNotConfiguredException"></exception>
        /// <exception cref="NotSupportedException"></exception>
        public ISingleUsePromotionProvider Create(SingleUsePromotionProcessor processor, IPromotionOptions options)
        {
            // Only Beanstalk can produce a provider. None throws the not-configured
            // exception, and any other value throws NotSupportedException.
            switch (processor)
            {
                case SingleUsePromotionProcessor.None:
                    throw new Pos.Groups.SingleUsePromotionNotConfiguredException();
                case SingleUsePromotionProcessor.Beanstalk:
                    // Choosing Beanstalk is not enough: its options must also be enabled,
                    // otherwise the same not-configured exception as for None is thrown.
                    if (!options.BeanstalkOptions.IsEnabled)
                    {
                        throw new Pos.Groups.SingleUsePromotionNotConfiguredException();
                    }
                    return new Beanstalk.BeanstalkSingleUsePromotionProvider(this.CreateBeanstalkMemberOffersProvider(options), this.CreateBeanstalkSerializedcouponsProvider(options));
                default:
                    throw new NotSupportedException();
            }
        }

        private ISingleUsePromotionProvider CreateBeanstalkMemberOffersProvider(IPromotionOptions options)
        {
            // The Url getter joins ApiUrl and Port; for example, ApiUrl "host" with Port 8443
            // gives "host:8443", while a null or 0 port leaves ApiUrl unchanged.
            var connectionProperties = new Beanstalk.BeanstalkMemberOffersConnectionProperties()
            {
                Password = options.BeanstalkOptions.Password,
                Port = options.BeanstalkOptions.Port,
                Url = options.BeanstalkOptions.ApiUrl,
                Username = options.BeanstalkOptions.Username,
            };
            return new Beanstalk.BeanstalkMemberOffersProvider(connectionProperties);
        }

        private ISingleUsePromotionProvider CreateBeanstalkSerializedcouponsProvider(IPromotionOptions options)
        {
            // Uses the same settings as the member-offers properties; only the endpoint paths
            // supplied by the properties class differ.
            var connectionProperties = new Beanstalk.BeanstalkSerializedCouponsConnectionProperties()
            {
                Password = options.BeanstalkOptions.Password,
                Port = options.BeanstalkOptions.Port,
                Url = options.BeanstalkOptions.ApiUrl,
                Username = options.BeanstalkOptions.Username,
            };
            return new Beanstalk.BeanstalkSerializedCouponsProvider(connectionProperties);
        }
    }
}
