/*
 * Decodes one status byte from the printer into flags; the offline class holds the byte the serial
 * printer writes, zero when no reply arrived.
 */
using System;

namespace Syrator.Hardware
{    
    public class FENVIVIAPrinterStatus
    {
        //
        // PROPERTIES //
        //

        public byte StatusByte { get; set; }
        public DateTime StatusTime { get; set; }

        //
        // READ-ONLY PROPERTIES //
        //

        public bool KickOutConnector { get { return (StatusByte & (byte)0x04) > 0; } }        
        public bool IsOnline { get { return (StatusByte & (byte)0x08) > 0; } }
    }

    internal class FENVIVIAPrinterOfflineStatus
    {        
        const byte DOOR_OPEN = 0x04;
        const byte PAPER_OUT = 0x20;

        internal byte StatusByte { get; set; }
        internal DateTime StatusTime { get; set; }

        public bool IsDoorOpen { get { return (StatusByte & (byte)DOOR_OPEN) > 0; } }
        /// <summary>
        /// Any nonzero byte counts as online, so the value 1 set when status checks are off reads
        /// as online, door closed, paper present.
        /// </summary>
        public bool IsOnline { get { return StatusByte != 0; } }
        public bool IsPaperOut { get { return (StatusByte & (byte)PAPER_OUT) > 0; } }

        public override string ToString()
        {
            // Checks run in precedence order: 0x24 reports Out of Paper though the door bit is
            // also set.
            if (IsPaperOut) return "Out of Paper";
            if (IsDoorOpen) return "Door Open";
            if (!IsOnline) return "Offline";
            return "Online";
        }
    }    
}
