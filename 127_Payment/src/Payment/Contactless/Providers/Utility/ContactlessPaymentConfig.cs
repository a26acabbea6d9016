using Microsoft.Extensions.Configuration;
using Payment.Contactless.Providers.Models;
using System;
using System.IO;

namespace Payment.Contactless.Providers.Utility
{
    /// <summary>
    /// The contactless payment options bound from the "ContactlessPayment" section of
    /// ContactlessPayment.json beside the program; without the file the options are empty.
    /// </summary>
    public class ContactlessPaymentConfig : IContactlessPaymentConfig
    {
        public const string FileName = "ContactlessPayment.json";

        private static readonly Lazy<ContactlessPaymentConfig> _instance = new Lazy<ContactlessPaymentConfig>(() =>
            new ContactlessPaymentConfig(new ConfigurationBuilder()
                .AddJsonFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName), optional: true)
                .Build()));

        public static ContactlessPaymentConfig Instance => _instance.Value;

        public ContactlessPaymentConfig(IConfiguration configuration)
        {
            Value = configuration.GetSection("ContactlessPayment").Get<ContactlessPaymentConfigOptions>();
        }

        public ContactlessPaymentConfigOptions Value { get; }
    }
}
