/*
 * Gathers the order, payment and employee data used to decide a table-service order's owner
 * change, and derives from it the shift and job in effect at two moments. The shift properties
 * take the first shift in the employee's state whose span covers the time. The employee-job
 * properties then look up the EmployeeJob matching that shift's JobId.
 */
using System.Linq;
using Pos.State.Labor;
using Pos.State.Ordering;

namespace Pos.State.Processing.EventProcessors.Requests
{
    public class SetChangeOwnerForTableServiceOrderRequest
    {
        public Order Order { get; set; }
        public int PaymentApplierEmployeeId { get; set; }
        public int TerminalId { get; set; }
        public PaymentDetail InitialPaymentDetail { get; set; }

        public EmployeeState PaymentApplierEmployeeState { get; set; }
        public EmployeeState OrderOwnerEmployeeState { get; set; }

        public EmployeeJobs PaymentApplierEmployeeJobs { get; set; }
        public EmployeeJobs OrderOwnerEmployeeJobs { get; set; }

        public Job PaymentApplierJobDuringShiftWhenPaymentWasApplied { get; set; }
        public Job OrderOwnerJobDuringShiftWhenOrderWasOpened { get; set; }

        /// <summary>
        /// SingleOrDefault throws if two employee jobs share the shift's JobId. The result is null
        /// when no shift was found or the jobs list is null.
        /// </summary>
        public EmployeeJob PaymentApplierEmployeeJobDuringShiftWhenPaymentWasApplied => PaymentApplierShiftWhenPaymentWasApplied != null ? PaymentApplierEmployeeJobs?.SingleOrDefault(j => j.JobId == PaymentApplierShiftWhenPaymentWasApplied.JobId) : null;
        public EmployeeJob OrderOwnerEmployeeJobDuringShiftWhenOrderWasOpened => OrderOwnerShiftWhenOrderWasOpened != null ? OrderOwnerEmployeeJobs?.SingleOrDefault(j => j.JobId == OrderOwnerShiftWhenOrderWasOpened.JobId) : null;

        /// <summary>
        /// A shift covers the payment time when it starts at or before that time and either has a
        /// default EndTime, treated as unbounded, or ends at or after it. For example, a 9:00 to
        /// 17:00 shift covers a 12:00 payment. The result is null if the state, payment detail or
        /// Shifts is null.
        /// </summary>
        public Shift PaymentApplierShiftWhenPaymentWasApplied => PaymentApplierEmployeeState != null && InitialPaymentDetail != null ? PaymentApplierEmployeeState.Shifts?.Values.FirstOrDefault(s => s.StartTime <= InitialPaymentDetail.PaymentTime && (s.EndTime == default || s.EndTime >= InitialPaymentDetail.PaymentTime)) : null;
        public Shift OrderOwnerShiftWhenOrderWasOpened => OrderOwnerEmployeeState != null && Order != null ? OrderOwnerEmployeeState.Shifts?.Values.FirstOrDefault(s => s.StartTime <= Order.OpenTime && (s.EndTime == default || s.EndTime >= Order.OpenTime)) : null;
    }
}
