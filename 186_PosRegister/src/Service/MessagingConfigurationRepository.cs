using Newtonsoft.Json;
using Pos.Common.Data.DataAccess;
using Pos.Register.Data.Models;
using Syrator.InStoreFrontendService.Contracts.Configuration;

namespace Pos.Register.Service
{
    /// <summary>
    /// The store queues' messaging configuration the in-store frontend service last gave, kept in
    /// the register's configurations (PosRegister.db); null until one is kept.
    /// </summary>
    public class MessagingConfigurationRepository : IMessagingConfigurationRepository
    {
        private const string Key = "MessagingConfiguration";
        private readonly IRepository<string, RegisterConfiguration<string>> _configurations;

        public MessagingConfigurationRepository(IRepository<string, RegisterConfiguration<string>> configurations)
        {
            _configurations = configurations;
        }

        public MessagingConfiguration GetMessagingConfiguration()
        {
            var value = _configurations.GetById(Key)?.Value;
            return value == null ? null : JsonConvert.DeserializeObject<MessagingConfiguration>(value);
        }

        public void UpdateMessagingConfiguration(MessagingConfiguration configuration)
        {
            _configurations.Upsert(Key, new RegisterConfiguration<string>(JsonConvert.SerializeObject(configuration)));
        }
    }
}
