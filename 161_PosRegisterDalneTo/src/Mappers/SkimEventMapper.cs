/*
 * Copies the seven fields of an in-store data mesh skim event one to one into the data feed's
 * version-one skim event, with no conversion. A null input throws on the first property read.
 */
using Syrator.InStoreDataMesh.Contracts.ExcessCashAudit;
using VERSION1 = Par.DalneTo.Models.Version1;

namespace Pos.Register.DalneTo.Mappers
{
    internal static class SkimEventMapper
    {
        public static VERSION1.SkimEvent MapSkimEvent(SkimEvent isdmSkimEvent)
        {
            return new VERSION1.SkimEvent
            {
                Duration = isdmSkimEvent.Duration,
                EmployeeId = isdmSkimEvent.EmployeeId,
                SkimAmount = isdmSkimEvent.SkimAmount,
                SkimTime = isdmSkimEvent.SkimTime,
                TillNumber = isdmSkimEvent.TillNumber,
                TillTransactionNumber = isdmSkimEvent.TillTransactionNumber,
                UserId = isdmSkimEvent.UserId,
            };
        }
    }
}
