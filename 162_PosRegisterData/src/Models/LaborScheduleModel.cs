/*
 * Holds one LaborScheduleDay with its modified time, stored under a DateTime key.
 */
using System;

namespace Pos.Register.Data.Models
{
    public class LaborScheduleModel
    {
        public LaborScheduleDay LaborScheduleDay { get; set; }

        public DateTime ModifiedTime { get; set; }
    }
}
