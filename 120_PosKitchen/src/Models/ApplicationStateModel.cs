/*
 * Holds two application-wide flags: whether the process runs with administrator rights, fixed once
 * at construction from the current Windows identity, and whether topmost display is disabled,
 * copied from the kitchen state repository each time UpdateProperties is called.
 */
using System.Security.Principal;
using Microsoft.Extensions.Logging;
using Pos.Kitchen.Interfaces.DataAccess;
using Pos.Kitchen.Interfaces.Models;

namespace Pos.Kitchen.Models
{
    public class ApplicationStateModel : IApplicationStateModel
    {
#region Fields

        private ILogger<IApplicationStateModel> _logger;
        private readonly IKitchenStateRepository _stateRepository;

#endregion

#region Properties

        public bool HasElevatedPrivileges { get; }
        public bool IsTopmostDisabled { get; private set; }

#endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public ApplicationStateModel(ILogger<IApplicationStateModel> logger, IKitchenStateRepository stateRepository)
        {
            _logger = logger;
            _stateRepository = stateRepository;

            // The identity is disposed once the role check finishes, and only the stored result
            // remains, so later changes to the account's roles are not seen.
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                WindowsPrincipal principal = new WindowsPrincipal(identity);
                HasElevatedPrivileges = principal.IsInRole(WindowsBuiltInRole.Administrator);
            }
        }

        public void UpdateProperties()
        {
            IsTopmostDisabled = _stateRepository.IsTopmostDisabled;
        }
    }
}
