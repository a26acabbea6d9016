using Syrator.Foundation;
using System.Runtime.Serialization;

namespace Pos.Settings
{
    /// <summary>
    /// This class represents a printout the item group belongs to that can be involved in a
    /// contest
    /// </summary>
    [DataContract]
	public class PrintContestItemGroup : KeyedSettingsObject
	{
		/// <summary>
		/// Only the item group id is stored beyond the base key fields.
		/// </summary>
		private int _itemGroupId;

        /// <summary>
        /// Gets or sets the item group that is involved in the print contest.
        /// </summary>
        [DataMember]
        public int ItemGroupId
        {
            get { return _itemGroupId; }
            set { SetProperty(ref _itemGroupId, value, "ItemGroupId"); }
        }
        #region Methods

        /// <summary>
        /// Reads the PrintContestItemGroup from the provided reader.
        /// </summary>
        /// <param name="reader">The reader to read from.</param>
        protected override void Read(IReader reader)
        {
            // Base fields come first; the id follows.
            base.Read(reader);

            _itemGroupId = reader.ReadInt32();
        }

        /// <summary>
        /// Writes the PrintContestItemGroup object to the provided writer.
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

			// The id is written last, matching the order Read expects.
			writer.WriteInt32(_itemGroupId);
        }
        #endregion
    }
}
