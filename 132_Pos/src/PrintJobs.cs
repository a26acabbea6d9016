/*
 * Keeps an ordered list of PrintJob objects that persists itself in two formats. In binary it is a
 * count followed by each job in list order, and in XML it is repeated PrintJob items.
 */
namespace Pos
{
    using System;
    using System.Collections.Generic;
    using Syrator.Foundation;

    [Serializable]
    public class PrintJobs : List<PrintJob>, ISerialize, IXmlSerialize
    {
        #region ISerialize Members

        /// <summary>
        /// Reads the count first and then exactly that many jobs, appending them in stream order,
        /// so it must mirror Write. Presetting Capacity avoids regrowth, and a negative count
        /// throws from the Capacity setter.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            var count = reader.ReadInt32();
            Capacity = count;

            for (var i = 0; i < count; i++)
            {
                var printJob = reader.ReadObject<PrintJob>();
                Add(printJob);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);

            foreach (var printJob in this)
            {
                writer.WriteObject(printJob);
            }
        }

        #endregion

        #region IXmlSerialize Members

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("PrintJob", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("PrintJob", this);
        }

        #endregion
    }
}
