/*
 * Checks a clock-in request and returns a user message for the first problem found, or null when
 * the request is valid. The employee must hold the requested job. Unless the employee overrides
 * the job's login options, the job must allow the login type used.
 */
using Pos.InStoreClientService.Message;
using Pos.Windows.Resources;
using Pos.Settings;
using Pos.State.Data;
using System.Linq;

namespace Pos.Windows.Validation
{
    public class ClockInRequestValidator
    {
        private readonly ILocationSettings _locationSettings;
        public ClockInRequestValidator(ILocationSettings locationSettings)
        {
            _locationSettings = locationSettings;
        }        

        public string Validate(ClockInRequest request, LoginType? loginType)
        {
            var employee = _locationSettings.Employees.GetById(request.RequestedEmployeeId);
            // SingleOrDefault throws if the employee holds the same job id more than once.
            if (employee.Jobs.SingleOrDefault(j => j.JobId == request.EmployeeJob.JobId) == null)
            {
                return UserMessages.InvalidJob;
            }

            // With the override set, the job's card, fingerprint and PIN flags are not checked.
            if (!employee.OverrideJobLoginOptions)
            {
                var job = _locationSettings.Jobs.GetById(request.EmployeeJob.JobId);
                // A null login type matches none of the three checks and passes.
                if (loginType == LoginType.Card && job.CanLoginWithCard == false)
                {
                    return UserMessages.CannotLoginWithCard;
                }
                if (loginType == LoginType.Fingerprint && job.CanLoginWithFinger == false)
                {
                    return UserMessages.CannotLoginWithFinger;
                }
                if (loginType == LoginType.Pin && job.CanLoginWithPin == false)
                {
                    return UserMessages.CannotLoginWithPin;
                }                
            }
            return null;
        }
    }
}
