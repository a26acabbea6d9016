/*
 * End-of-day readiness monitor. GetEndOfDayPrerequisitesStatus returns the bit-combined status,
 * and other members check event sources and quiet time, record employee activity from arbitrary
 * request data, and set the loading flag.
 */
using Pos.InStoreClientService.Message;
using Pos.Register.Service.Interfaces;
using Pos.State;

namespace Pos.Register.Service
{
    public interface IEndOfDayPrerequisitesMonitor
    {
        bool AreAllEventSourcesOnline();

        EndOfDayPrerequisiteStatus GetEndOfDayPrerequisitesStatus();

        bool IsStoreQuietTime();

        void RegisterEmployeeActivity(params object[] requestData);
        void SetRegisterDoneLoading(bool status);
    }
}
