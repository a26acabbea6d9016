/*
 * Carries one business date's labor schedule and its modified time as plain fields.
 */
using System;

namespace Pos.Register.Interfaces.DataAccess
{
    public class LaborScheduleInfo
    {
        public DateTime BusinessDate;
        public LaborScheduleDay Schedule;
        public DateTime ModifiedTime;
    }
}
