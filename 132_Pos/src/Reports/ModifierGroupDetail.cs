/*
 * Carries a modifier group report as a list of groups, each with a name, three signed-byte
 * settings, a boolean flag and a list of named, priced items. Each level writes its own fields and
 * then hands off to its nested list, and each list writes a count followed by its elements. Every
 * Read must therefore follow its Write field for field.
 */
using System.Collections.Generic;
using Syrator.Foundation;
using Pos.Security;

namespace Pos.Reports
{
    public class ModifierGroupDetailData : ReportData
    {
        public ModifierGroupRecords Details { get; set; }

        public ModifierGroupDetailData()
        {
            Details = new ModifierGroupRecords();
        }

        public ModifierGroupDetailData(ModifierGroupRecords details)
        {
            Details = details;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Details = reader.ReadObject<ModifierGroupRecords>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Details);
        }
    }

    public class ModifierGroupRecord : ISerialize
    {
        public string Name { get; set; }

        /// <summary>
        /// Min, Max and Free are sbyte, so they range from -128 to 127 and go through the SByte
        /// reader and writer; widening one would change the stream layout.
        /// </summary>
        public sbyte Min { get; set; }

        public sbyte Max { get; set; }

        public sbyte Free { get; set; }

        public bool Flow { get; set; }

        public ModifierGroupItems Items { get; set; }

        /// <summary>
        /// Starts with an empty item list; Read replaces it with the list read from the stream.
        /// </summary>
        public ModifierGroupRecord()
        {   
            Items = new ModifierGroupItems();
        }
        
        /// <summary>
        /// The order is Name, Min, Max, Free, Flow and then the items; the nested list comes last,
        /// so all its elements follow the group's own fields in the stream.
        /// </summary>
        void ISerialize.Read(IReader reader)
        { 
            Name = reader.ReadString();
            Min = reader.ReadSByte();
            Max = reader.ReadSByte();
            Free = reader.ReadSByte();
            Flow = reader.ReadBoolean();
            Items = reader.ReadObject<ModifierGroupItems>();
        }

        void ISerialize.Write(IWriter writer)
        { 
            writer.WriteString(Name);
            writer.WriteSByte(Min);
            writer.WriteSByte(Max);
            writer.WriteSByte(Free);
            writer.WriteBoolean(Flow);
            writer.WriteObject(Items);
        }
    }

    public sealed class ModifierGroupRecords : List<ModifierGroupRecord>, ISerialize
    {
        /// <summary>
        /// Uses the count-then-items pattern: a count of 2 presizes the list to 2 and reads two
        /// groups, and each group reads its own item list before the next group starts.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var item = reader.ReadObject<ModifierGroupRecord>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (ModifierGroupRecord item in this)
            {
                writer.WriteObject(item);
            }
        }
    }

    public class ModifierGroupItem : ISerialize
    {
        public string Name { get; set; }

        public decimal Price { get; set; }

        void ISerialize.Read(IReader reader)
        { 
            Name = reader.ReadString();
            Price = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        { 
            writer.WriteString(Name);
            writer.WriteDecimal(Price);
        }
    }

    public sealed class ModifierGroupItems : List<ModifierGroupItem>, ISerialize
    {
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            Capacity = count;
            for (var i = 0; i < count; i++)
            {
                var item = reader.ReadObject<ModifierGroupItem>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (ModifierGroupItem item in this)
            {
                writer.WriteObject(item);
            }
        }
    }
}
