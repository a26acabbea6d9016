/*
 * Defines one delivery zone: a named settings object carrying a list of coordinates and an
 * optional surcharge id. Read and Write handle the base data first, then the coordinate list as a
 * count followed by that many objects, then the nullable surcharge id. Both methods must keep this
 * order.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos.Settings
{
	[DataContractAttribute]
	public class DestinationDeliveryZone : NamedSettingsObject
	{
        #region Fields 

        /// <summary>
        /// Nullable, and the Int32Null read/write pair keeps a null surcharge id as null rather
        /// than 0.
        /// </summary>
        private Int32? _surchargeId;
        #endregion

        #region Properties 

        [DataMemberAttribute]
        public List<DestinationDeliveryZoneCoordinate> Coordinates { get; set; }

        [DataMemberAttribute]
        public Int32? SurchargeId
        {
            get { return _surchargeId; }
            set { SetProperty(ref _surchargeId, value, "SurchargeId"); }
        }
		#endregion

        #region Constructors 

        /// <summary>
        /// Starts with an empty coordinate list so Write can take its Count. Read later replaces
        /// this instance.
        /// </summary>
        public DestinationDeliveryZone()
        {
            Coordinates = new List<DestinationDeliveryZoneCoordinate>();
        }
        #endregion

        #region Methods 

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Int32 count = reader.ReadInt32();
            Coordinates = new List<DestinationDeliveryZoneCoordinate>(count);
            for (Int32 i = 0; i < count; i++)
            {
                DestinationDeliveryZoneCoordinate item = reader.ReadObject<DestinationDeliveryZoneCoordinate>();
                Coordinates.Add(item);
            }

            // Read after the coordinates even though it is declared first, because Write emits it
            // last.
            _surchargeId = reader.ReadInt32Null();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(Coordinates.Count);
            foreach (DestinationDeliveryZoneCoordinate item in Coordinates)
            {
                writer.WriteObject(item);
            }

            writer.WriteInt32Null(_surchargeId);
        }
        #endregion
    }
}
