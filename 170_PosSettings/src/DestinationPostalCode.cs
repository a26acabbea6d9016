/*
 * Holds one postal code as a keyed settings object, serialized after the base data as a single
 * string.
 */
using System;
using System.Runtime.Serialization;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos.Settings
{
	[DataContractAttribute]
	public class DestinationPostalCode : KeyedSettingsObject
	{
        #region Fields 

        private String _postalCode;
        #endregion

        #region Properties 

        /// <summary>
        /// Marked as the unique key as well as a data member. Read and Write use the plain string
        /// pair, not the nullable one used for Destination's strings, so both sides must stay on
        /// the same variant.
        /// </summary>
        [DataMemberAttribute,UniqueKeyAttribute]
        public String PostalCode
        {
            get { return _postalCode; }
            set { SetProperty(ref _postalCode, value, "PostalCode"); }
        }
		#endregion

        #region Methods 

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _postalCode = reader.ReadString();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteString(_postalCode);
        }
        #endregion
    }
}
