/*
 * Static list of thirteen request identifiers grouped as system-level requests, covering
 * heartbeat, re-registration, end of day, employee search and reauthorization, clock and break
 * changes, tips, tills and pay in or out.
 */
using Pos.InStoreClientServiceProxy;

namespace Pos.Register.Service
{
    public static class SystemLevelRequests
    {
        public static Request[] RequestIds =
        {
            Request.HeartBeatRequest,
            Request.ReRegisterTerminalRequest,
            Request.EndOfDayRequest,
            Request.EmployeeSearchRequest,
            Request.ReauthorizeEmployeeRequest,
            Request.ClockInRequest,
            Request.ClockOutRequest,
            Request.StartBreakRequest,
            Request.EndBreakRequest,
            Request.GiveTipRequest,
            Request.GetAvailableTillsRequest,
            Request.PayInRequest,
            Request.PayOutRequest
        };
    }
}
