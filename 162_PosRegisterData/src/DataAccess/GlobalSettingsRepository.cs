/*
 * Keeps the global settings as a single record under a fixed key in an injected repository. Upsert
 * overwrites that record.
 */
using Pos.Common.Data.DataAccess;
using Pos.Global.Settings;

namespace Pos.Register.Data.DataAccess
{
    public class GlobalSettingsRepository : IGlobalSettingsRepository
    {
        private const string GlobalSettingsKey = "GlobalSettings";
        private readonly IRepository<string, GlobalSettings> _repository;

        public GlobalSettingsRepository(IRepository<string, GlobalSettings> repository)
        {
            _repository = repository;
        }

        public GlobalSettings GetGlobalSettings()
        {
            // Returns whatever the repository gives for the key, including its result when nothing
            // has been stored yet.
            return _repository.GetById(GlobalSettingsKey);
        }

        public void UpsertGlobalSettings(GlobalSettings settings)
        {
            _repository.Upsert(GlobalSettingsKey, settings);
        }
    }
}
