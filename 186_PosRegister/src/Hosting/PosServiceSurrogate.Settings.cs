using System;
using InStoreFrontendService.TerminalClient;
using InStoreFrontendService.TerminalClient.Services;
using Microsoft.Extensions.Logging;
using Pos.InStoreClientService.Data;
using Pos.Register.Data;

namespace Pos.Register.Hosting
{
    /// <summary>
    /// What the POS service takes from the data center through the register's in-store frontend
    /// service and keeps for its terminals: the group's and the global settings (kept in
    /// PosRegister.db, served while that service is down) and the register's own token at it.
    /// </summary>
    public partial class PosServiceSurrogate
    {
        /// <summary>
        /// The group's and the global settings kept in the register's store; none kept when null.
        /// </summary>
        public IGroupSettingsRepository GroupSettingsRepository { get; set; }

        public IGlobalSettingsRepository GlobalSettingsRepository { get; set; }

        /// <summary>
        /// The group's settings the data center keeps, kept when newer than the kept ones; the kept
        /// ones while the frontend service cannot be reached or gives none; null when none are kept.
        /// </summary>
        public GroupSettings GetGroupSettings(int version)
        {
            var kept = GroupSettingsRepository?.GetGroupSettings();
            var current = FromFrontendService(service => service.GetGroupSettings(new Pos.InStoreClientService.Message.GetGroupSettingsRequest(kept?.Version ?? 0)), "group settings");
            if (current != null && (kept == null || current.Version > kept.Version))
            {
                GroupSettingsRepository?.UpsertGroupSettings(current);
                kept = current;
            }

            return kept;
        }

        /// <summary>
        /// The register's own authorization token at its in-store frontend service (its token
        /// provider keeps it, signed in with the register's access key); null while it has none.
        /// </summary>
        public string GetFrontendServiceSecurityToken()
        {
            return Syrator.Services.ServiceProvider.Instance.ResolveInstance<IAuthorizationTokenProvider>(false)?.GetToken()?.Value;
        }

        /// <summary>
        /// The frontend service's answer; null, with the reason logged, when it cannot be reached.
        /// </summary>
        private T FromFrontendService<T>(Func<ITerminalInStoreFrontendService, T> request, string what) where T : class
        {
            try
            {
                var service = GetInStoreFrontendService() ?? throw new InvalidOperationException("The in-store frontend service is not set up (no address or authorization token yet).");
                return request(service);
            }
            catch (Exception e)
            {
                _logger.LogWarning(e, "The {What} could not be read from the in-store frontend service; the kept ones are served.", what);
                return null;
            }
        }
    }
}
