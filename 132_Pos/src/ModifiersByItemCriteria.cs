/*
 * Extends the base report criteria with two integer lists, modifier codes and modifier item
 * groups, both stored after the base fields. In binary each list is an Int32 count followed by its
 * values, and Read rebuilds both lists from that layout. In XML each list has a container name and
 * an item name.
 */
namespace Pos
{
    using System.Collections.Generic;
    using Syrator.Foundation;

    [System.Serializable]
    public class ModifiersByItemCriteria : ReportCriteriaBase
    {
        public List<int> ModifierCodes { get; set; }

        public List<int> ModifierItemGroups { get; set; }

        public ModifiersByItemCriteria()
        {
            ModifierCodes = new List<int>();
            ModifierItemGroups = new List<int>();
        }

        /// <summary>
        /// Replaces both lists with new ones sized to the stored counts, so anything they held
        /// before is discarded. For codes [5, 9] and no groups, the stream after the base fields is
        /// 2, 5, 9, 0, and reading it yields the same two lists.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            int codeCount = reader.ReadInt32();
            ModifierCodes = new List<int>(codeCount);
            for (int i = 0; i < codeCount; i++)
            {
                int code = reader.ReadInt32();
                this.ModifierCodes.Add(code);
            }

            int groupCount = reader.ReadInt32();
            this.ModifierItemGroups = new List<int>(groupCount);
            for (int i = 0; i < groupCount; i++)
            {
                int group = reader.ReadInt32();
                this.ModifierItemGroups.Add(group);
            }
        }

        /// <summary>
        /// Both lists must be non-null here, because their Count is read directly.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            
            writer.WriteInt32(ModifierCodes.Count);
            foreach (int code in ModifierCodes)
            {
                writer.WriteInt32(code);
            }

            writer.WriteInt32(ModifierItemGroups.Count);
            foreach (int group in ModifierItemGroups)
            {
                writer.WriteInt32(group);
            }
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            // Each call takes a container name, an item name and the current list. On a new
            // instance the current list is the empty one created by the constructor.
            ModifierCodes = reader.ReadInt32List("ModifierCodes", "ModifierCode", ModifierCodes);
            ModifierItemGroups = reader.ReadInt32List("ModifierItemGroups", "ModifierItemGroup", ModifierItemGroups);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32List("ModifierCodes", "ModifierCode", ModifierCodes);
            writer.WriteInt32List("ModifierItemGroups", "ModifierItemGroup", ModifierItemGroups);
        }
    }
}
