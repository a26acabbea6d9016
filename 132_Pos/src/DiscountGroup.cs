/*
 * Holds a group of discount ids on top of the base settings and serializes the list after the base
 * fields, as one object in binary form and as a list of int elements in XML.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class DiscountGroup : SettingsObjectBase
    {
        public IdList DiscountIds { get; set; }        

        public DiscountGroup() : base()
        {
            // The list starts empty rather than null. The XML read passes this same list as its
            // fallback for a missing DiscountIds element.
            DiscountIds = new IdList();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            DiscountIds = reader.ReadObject<IdList>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(DiscountIds);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            DiscountIds = reader.ReadInt32List<IdList>("DiscountIds", "DiscountId", this.DiscountIds);
        }
        
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32List("DiscountIds", "DiscountId", this.DiscountIds);
        }
    }
}
