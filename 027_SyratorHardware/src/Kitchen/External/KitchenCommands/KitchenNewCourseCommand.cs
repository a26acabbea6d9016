/*
 * Holds the values for opening another round on an order, field for field the same as
 * KitchenNewOrderCommand. The constructor takes arguments in the order of the server's NewCourse,
 * with orderId where that method has checkNumber.
 */
namespace Syrator.Hardware.Kitchen.External.KitchenCommands
{
    public class KitchenNewCourseCommand : ExternalKitchenCommand
    {
        public int OrderId { get; private set; }
        public int DestinationId { get; private set; }
        public string DestinationName { get; private set; }
        public int EmployeeId { get; private set; }
        public string EmployeeName { get; private set; }
        public int TerminalId { get; private set; }
        public string OrderName { get; private set; }
        /// <summary>
        /// In ZENMEREXKitchen this value is sent as the CourseNumber of the new round.
        /// </summary>
        public int SendNumber { get; private set; }

        public bool Training { get; private set; }
        /// <summary>
        /// Kept as the raw JSON string; nothing here parses or checks it.
        /// </summary>
        public string FutureOrderInfo { get; private set; }

        public KitchenNewCourseCommand(
            int orderId, 
            int terminalId, 
            int destinationId, 
            string destinationName, 
            int employeeId, 
            string employeeName,
            string orderName,
            int sendNumber,
            bool training,
            string futureOrderInfo)
        {
            this.OrderId = orderId;
            this.OrderName = orderName;
            this.DestinationId = destinationId;
            this.DestinationName = destinationName;
            this.EmployeeId = employeeId;
            this.EmployeeName = employeeName;
            this.TerminalId = terminalId;
            this.SendNumber = sendNumber;
            this.Training = training;
            this.FutureOrderInfo = futureOrderInfo;
        }
    }
}
