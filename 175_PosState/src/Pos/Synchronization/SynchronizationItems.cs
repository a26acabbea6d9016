/*
 * Serializes a list of mixed synchronization item types by writing a one-byte type code before
 * each item. Read uses that byte to choose the concrete type to construct, so the code table in
 * Read and Write must stay identical: codes 0 to 4 map to Add, Delete, Notify, Request and Update.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Synchronization
{
    /// <summary>
    /// Serializable list of synchronization items of mixed derived types.
    /// </summary>
    public class SynchronizationItems : List<SynchronizationItem>, ISerialize
    {
        #region ISerialize

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            this.Capacity = count;
            for (int i = 0; i < count; i++)
            {
                SynchronizationItem item;
                // The tag is needed because ReadObject must know the concrete type to build; an
                // unknown tag throws InvalidDerivedTypeException and stops reading the rest of the
                // list.
                byte derivedType = reader.ReadByte();
                switch (derivedType)
                {
                    case 0:
                        item = reader.ReadObject<AddSynchronizationItem>();
                        break;

                    case 1:
                        item = reader.ReadObject<DeleteSynchronizationItem>();
                        break;

                    case 2:
                        item = reader.ReadObject<NotifySynchronizationItem>();
                        break;

                    case 3:
                        item = reader.ReadObject<RequestSynchronizationItem>();
                        break;

                    case 4:
                        item = reader.ReadObject<UpdateSynchronizationItem>();
                        break;

                    default:
                        throw new InvalidDerivedTypeException();
                }

                this.Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Count);
            foreach (var item in this)
            {
                // Each item is matched by its runtime type, and the byte written here must equal
                // the case number Read uses for that type.
                if (item is AddSynchronizationItem)
                {
                    writer.WriteByte(0);
                }
                else if (item is DeleteSynchronizationItem)
                {
                    writer.WriteByte(1);
                }
                else if (item is NotifySynchronizationItem)
                {
                    writer.WriteByte(2);
                }
                else if (item is RequestSynchronizationItem)
                {
                    writer.WriteByte(3);
                }
                else if (item is UpdateSynchronizationItem)
                {
                    writer.WriteByte(4);
                }
                else
                {
                    // An item of any other type throws before its tag is written, after the count
                    // has already gone to the writer.
                    throw new InvalidDerivedTypeException();
                }
                // The item body follows its tag, so Read can dispatch on the byte it has just
                // consumed.
                writer.WriteObject(item);
            }
        }

        #endregion
    }
}
