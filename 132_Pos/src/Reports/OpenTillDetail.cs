/*
 * One open till as reported: its number, drawer, assigned employee, assignment time, elapsed time
 * and cash figures. The fields are serialized one by one in a fixed order.
 */
using System;
using Syrator.Foundation;

namespace Pos.Reports
{
    public class OpenTillDetail : ISerialize
    {
        public int TillNumber { get; set; }
        public string DrawerName { get; set; }
        public string EmployeeName { get; set; }
        public DateTime AssignTime { get; set; }
        /// <summary>
        /// ElapsedTime is stored on its own rather than derived from AssignTime here, so the two
        /// agree only as far as whatever filled them.
        /// </summary>
        public TimeSpan ElapsedTime { get; set; }
        public decimal StartingBank { get; set; }
        public decimal PaidIns { get; set; }
        public decimal PaidOuts { get; set; }
        public decimal CashInDrawer { get; set; }

        /// <summary>
        /// DateTime and TimeSpan use their own reader calls. The four decimals follow in the order
        /// StartingBank, PaidIns, PaidOuts, CashInDrawer, as in Write.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            TillNumber = reader.ReadInt32();
            DrawerName = reader.ReadString();
            EmployeeName = reader.ReadString();
            AssignTime = reader.ReadDateTime();
            ElapsedTime = reader.ReadTimeSpan();
            StartingBank = reader.ReadDecimal();
            PaidIns = reader.ReadDecimal();
            PaidOuts = reader.ReadDecimal();
            CashInDrawer = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(TillNumber);
            writer.WriteString(DrawerName);
            writer.WriteString(EmployeeName);
            writer.WriteDateTime(AssignTime);
            writer.WriteTimeSpan(ElapsedTime);
            writer.WriteDecimal(StartingBank);
            writer.WriteDecimal(PaidIns);
            writer.WriteDecimal(PaidOuts);
            writer.WriteDecimal(CashInDrawer);
        }
    }
}
