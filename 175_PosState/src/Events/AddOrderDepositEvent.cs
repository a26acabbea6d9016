/*
 * Records a deposit added to an order, along with the terminal transaction number, till number and
 * the employee's job. The base is built with Event.OrderDepositAdded and a true flag. The event
 * implements the order, payment-device-order and employee-information event interfaces. Binary and
 * XML Read and Write handle the same five values in the same order: deposit, order id, terminal
 * number, till, and job. Only the Job is taken from the employee information that is passed in.
 */
using Syrator.Core;
using Syrator.Foundation;
using Pos.State.EventArguments;
using Pos.State.Ordering;

namespace Pos.State.Events
{
    public class AddOrderDepositEvent : EventBase, IOrderEvent, IPaymentDeviceOrderEvent, IEmployeeInformationEvent
    {
        private OrderDeposit _deposit;
        private long _orderId;
        private short _terminalTransactionNumber;
        private int _tillNumber;

        public OrderDeposit Deposit
        {
            get { return _deposit; }
        }

        public long OrderId
        {
            get { return _orderId; }
        }

        public short TerminalTransactionNumber
        {
            get { return _terminalTransactionNumber; }
        }

        public int TillNumber
        {
            get { return _tillNumber; }
        }

        /// <summary>
        /// Created once with the instance and has no setter, so constructors and readers change
        /// only its Job and never replace the object.
        /// </summary>
        public IEmployeeInformation EmployeeInformation { get; } = new EmployeeInformation();

        public AddOrderDepositEvent()
            : base(Event.OrderDepositAdded, true)
        {
        }

        public AddOrderDepositEvent(long orderId, OrderDeposit deposit, short terminalTransactionNumber, int tillNumber, IEmployeeInformation employeeInformation)
            : this()
        {
            _deposit = deposit;
            // Only Job is copied, not the caller's object; if employeeInformation is null, the
            // null-conditional leaves Job null and nothing throws.
            EmployeeInformation.Job = employeeInformation?.Job;
            _orderId = orderId;
            _terminalTransactionNumber = terminalTransactionNumber;
            _tillNumber = tillNumber;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The binary layout is positional and must match Write exactly: object, int64, int16,
            // int32, then a nullable Job.
            _deposit = reader.ReadObject<OrderDeposit>();
            _orderId = reader.ReadInt64();
            _terminalTransactionNumber = reader.ReadInt16();
            _tillNumber = reader.ReadInt32();
            // Job may be absent, so it uses the null-aware read that matches WriteObjectNull in
            // Write; the deposit uses the plain object read.
            EmployeeInformation.Job = reader.ReadObjectNull<Job>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(_deposit);
            writer.WriteInt64(_orderId);
            writer.WriteInt16(_terminalTransactionNumber);
            writer.WriteInt32(_tillNumber);
            writer.WriteObjectNull(EmployeeInformation.Job);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            _deposit = reader.ReadObject<OrderDeposit>(nameof(Deposit), _deposit);
            _orderId = reader.ReadInt64(nameof(OrderId), _orderId);
            // The terminal transaction number is a short, so values outside -32768..32767 cannot
            // be held here.
            _terminalTransactionNumber = reader.ReadInt16(nameof(TerminalTransactionNumber), _terminalTransactionNumber);
            _tillNumber = reader.ReadInt32(nameof(TillNumber), _tillNumber);
            EmployeeInformation.Job = reader.ReadObject<Job>(nameof(EmployeeInformation.Job), EmployeeInformation.Job);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(nameof(Deposit), _deposit);
            writer.WriteInt64(nameof(OrderId), _orderId);
            writer.WriteInt16(nameof(TerminalTransactionNumber), _terminalTransactionNumber);
            writer.WriteInt32(nameof(TillNumber), _tillNumber);
            writer.WriteObject(nameof(EmployeeInformation.Job), EmployeeInformation.Job);
        }
    }
}
