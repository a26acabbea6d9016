/*
 * Describes a menu schedule entry: which weekdays it applies to, the menu it selects and the time
 * of day it starts, stored on top of the base settings object. The seven weekday booleans are
 * views over the single Days flag value, so setting one toggles only its own bit. Both the binary
 * and XML paths call the base class first and then handle the three own fields, so the base fields
 * always come before them.
 */
using Syrator;
using Syrator.Foundation;
using System;

namespace Pos
{
    [Serializable]
    public class JobMenu : SettingsObjectBase
    {
        /// <summary>
        /// These constants are handed to both XML Read and XML Write and repeat the values named in
        /// the XmlSerializeDefault attributes on the properties; changing one without the others
        /// makes them disagree.
        /// </summary>
        private const Days DEFAULT_DAYS = Days.None;
        private const int DEFAULT_MENUID = 0;
        private static readonly DateTime DEFAULT_STARTTIME = DateTime.MinValue;

        [XmlSerializeDefault("Days.None")]
        public Days Days { get; set; }

        [XmlSerializeDefault("0")]
        public int MenuId { get; set; }

        [XmlSerializeTime]
        [XmlSerializeDefault("DateTime.MinValue")]
        public DateTime StartTime { get; set; }

        #region Properties

        /// <summary>
        /// The getter masks out the Friday bit. The setter returns early when the bit already
        /// matches, otherwise it ORs the bit in or ANDs with its complement. Example: with Days =
        /// Monday|Friday, setting Friday to false leaves Days = Monday.
        /// </summary>
        public bool Friday
        {
            get { return (Days & Days.Friday) == Days.Friday; }
            set
            {
                if (Friday != value)
                {
                    if (value)
                    {
                        Days |= Days.Friday;
                    }
                    else
                    {
                        Days &= ~Days.Friday;
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern as Friday for the Monday bit: only that bit is touched, so enabling Monday
        /// on Days.None gives Days.Monday alone.
        /// </summary>
        public bool Monday
        {
            get { return (Days & Days.Monday) == Days.Monday; }
            set
            {
                if (Monday != value)
                {
                    if (value)
                    {
                        Days |= Days.Monday;
                    }
                    else
                    {
                        Days &= ~Days.Monday;
                    }
                }
            }
        }
        public bool Saturday
        {
            get { return (Days & Days.Saturday) == Days.Saturday; }
            set
            {
                if (Saturday != value)
                {
                    if (value)
                    {
                        Days |= Days.Saturday;
                    }
                    else
                    {
                        Days &= ~Days.Saturday;
                    }
                }
            }
        }
        public bool Sunday
        {
            get { return (Days & Days.Sunday) == Days.Sunday; }
            set
            {
                if (Sunday != value)
                {
                    if (value)
                    {
                        Days |= Days.Sunday;
                    }
                    else
                    {
                        Days &= ~Days.Sunday;
                    }
                }
            }
        }
        public bool Thursday
        {
            get { return (Days & Days.Thursday) == Days.Thursday; }
            set
            {
                if (Thursday != value)
                {
                    if (value)
                    {
                        Days |= Days.Thursday;
                    }
                    else
                    {
                        Days &= ~Days.Thursday;
                    }
                }
            }
        }
        public bool Tuesday
        {
            get { return (Days & Days.Tuesday) == Days.Tuesday; }
            set
            {
                if (Tuesday != value)
                {
                    if (value)
                    {
                        Days |= Days.Tuesday;
                    }
                    else
                    {
                        Days &= ~Days.Tuesday;
                    }
                }
            }
        }
        public bool Wednesday
        {
            get { return (Days & Days.Wednesday) == Days.Wednesday; }
            set
            {
                if (Wednesday != value)
                {
                    if (value)
                    {
                        Days |= Days.Wednesday;
                    }
                    else
                    {
                        Days &= ~Days.Wednesday;
                    }
                }
            }
        }
        #endregion

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Days travels as one byte, so only its low eight flag bits survive the cast; these
            // reads must stay in the same order as Write, after the base fields.
            Days = (Days)reader.ReadByte();
            MenuId = reader.ReadInt32();
            StartTime = reader.ReadDateTime();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteByte((byte)Days);
            writer.WriteInt32(MenuId);
            writer.WriteDateTime(StartTime);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // Each field falls back to its DEFAULT_ constant, so when the fallbacks apply the menu
            // has no days selected, MenuId 0 and StartTime DateTime.MinValue.
            Days = reader.ReadEnum(nameof(Days), DEFAULT_DAYS);
            MenuId = reader.ReadInt32(nameof(MenuId), DEFAULT_MENUID);
            StartTime = reader.ReadTime(nameof(StartTime), DEFAULT_STARTTIME);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteEnum(nameof(Days), Days, DEFAULT_DAYS);
            writer.WriteInt32(nameof(MenuId), MenuId, DEFAULT_MENUID);
            writer.WriteTime(nameof(StartTime), StartTime, DEFAULT_STARTTIME);
        }
    }
}
