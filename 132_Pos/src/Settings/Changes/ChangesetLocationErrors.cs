using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Settings.Changes
{
    /// <summary>
    /// Binary form is a count followed by that many errors.
    /// </summary>
    [Serializable()]
    public class ChangesetLocationErrors : List<ChangesetLocationError>, ISerialize
    {
        #region ISerialize Members
        /// <summary>
        /// Populates an object from a binary stream.
        /// </summary>
        /// <param name="reader">The binary reader to use.</param>
        void ISerialize.Read(IReader reader)
        {
            var length = reader.ReadInt32();
            Capacity = length;
            for (var i = 0; i < length; i++)
            {
                var error = reader.ReadObject<ChangesetLocationError>();
                Add(error);
            }
        }

        /// <summary>
        /// Converts an object to a binary stream.
        /// </summary>
        /// <param name="writer">The binary writer to use.</param>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var error in this)
            {
                writer.WriteObject(error);
            }
        }
        #endregion
    }
}
