/*
 * Keeps the group settings as a single record under a fixed key in an injected repository. Upsert
 * overwrites that record.
 */
using Pos.Common.Data.DataAccess;
using Pos.InStoreClientService.Data;

namespace Pos.Register.Data.DataAccess
{
    public class GroupSettingsRepository : IGroupSettingsRepository
    {
        private const string GroupSettingsKey = "GroupSettings";
        private readonly IRepository<string, GroupSettings> _repository;

        public GroupSettingsRepository(IRepository<string, GroupSettings> repository)
        {
            _repository = repository;
        }

        public GroupSettings GetGroupSettings()
        {
            // Returns whatever the repository gives for the key, including its result when nothing
            // has been stored yet.
            return _repository.GetById(GroupSettingsKey);
        }

        public void UpsertGroupSettings(GroupSettings settings)
        {
            _repository.Upsert(GroupSettingsKey, settings);
        }
    }
}
