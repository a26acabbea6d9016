/*
 * Holds the component price changes that belong to one ItemPriceChange. Binary Read expects an
 * Int32 count and then that many ComponentPriceChange objects, which is what Write emits. XML
 * handling is handed to the library under the element name "ComponentPriceChange".
 */
namespace Pos
{
    [System.Serializable]
    public sealed class ComponentPriceChanges : System.Collections.Generic.List<ComponentPriceChange>, Syrator.Foundation.ISerialize, Syrator.Foundation.IXmlSerialize
	{  
        void Syrator.Foundation.ISerialize.Read(Syrator.Foundation.IReader reader)
        {
            int count = reader.ReadInt32();
            // Capacity is set to the count before the loop so appending does not reallocate; a
            // count of zero leaves the list empty.
            base.Capacity = count;
            for (int i = 0; i < count; i++)
            {
                ComponentPriceChange item = reader.ReadObject<ComponentPriceChange>();
                base.Add(item);
            }
        }

        void Syrator.Foundation.ISerialize.Write(Syrator.Foundation.IWriter writer)
        {
            writer.WriteInt32(base.Count);
            foreach (ComponentPriceChange item in this)
            {
                writer.WriteObject(item);
            }
        }

        void Syrator.Foundation.IXmlSerialize.Read(Syrator.Foundation.IXmlReader reader)
        {
            reader.ReadObjectListItems("ComponentPriceChange", this);
        }

        void Syrator.Foundation.IXmlSerialize.Write(Syrator.Foundation.IXmlWriter writer)
        {
            writer.WriteObjectListItems("ComponentPriceChange", this);
        }
    }
}
