using System;
using Pos.Common.Data.DataAccess;
using Pos.Register.Data.Models;
using Pos.Windows.Service;

namespace Pos.Register.Service
{
    /// <summary>
    /// The register's own client settings, kept in its PosRegister.db (the ClientSettings table,
    /// one row for the terminal's location): whether it runs self-sufficient, as the role
    /// assignment sets it when the register becomes the backup primary.
    /// </summary>
    public class ClientSettingsService : IClientSettingsService
    {
        private readonly IRepository<Guid, ClientSettingsModel> _repository;
        private readonly Guid _locationId;

        public ClientSettingsService(IRepository<Guid, ClientSettingsModel> repository, Guid locationId)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _locationId = locationId;
        }

        public void UpdateIsSelfSufficient(bool isSelfSufficient)
        {
            _repository.Upsert(_locationId, new ClientSettingsModel(isSelfSufficient));
        }
    }
}
