#region Using Directives

using System;
using Syrator.Foundation;

#endregion

namespace Pos
{
    /// <summary>
    ///     Options class for drive thru
    /// </summary>
    [Serializable]
    public class DriveThruOptions : ISerialize, IXmlSerialize
    {
        /// <summary>
        ///     Gets or sets a value indicating whether gets activated as soon as the transaction gets entered
        /// </summary>
        public bool AutoPopup { get; set; }

        /// <summary>
        ///     Gets or sets the Vehicle Color Buttons
        /// </summary>
        public VehicleColorButtons VehicleColors { get; set; }

        /// <summary>
        ///     Gets or sets the Vehicle Types
        /// </summary>
        public Vehicles Vehicles { get; set; }

        /// <summary>
        ///     Initializes a new instance of the DriveThruOptions class
        /// </summary>
        public DriveThruOptions()
        {
            // The lists start empty rather than null, so a new object can be written straight
            // away.
            VehicleColors = new VehicleColorButtons();
            Vehicles = new Vehicles();
        }

        #region ISerialize Methods

        /// <summary>
        ///     Read Implementation
        /// </summary>
        /// <param name="reader">Data reader</param>
        void ISerialize.Read(IReader reader)
        {
            // The binary order is flag, colors, vehicles, and must stay the same as in Write.
            AutoPopup = reader.ReadBoolean();
            VehicleColors = reader.ReadObject<VehicleColorButtons>();
            Vehicles = reader.ReadObject<Vehicles>();
        }

        /// <summary>
        ///     Write Implementation
        /// </summary>
        /// <param name="writer">Data writer</param>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteBoolean(AutoPopup);
            writer.WriteObject(VehicleColors);
            writer.WriteObject(Vehicles);
        }

        #endregion

        #region IXmlSerialize Methods

        /// <summary>
        ///     IXmlSerialize Implementation.
        /// </summary>
        /// <param name="reader">Reader object.</param>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            AutoPopup = reader.ReadBoolean("AutoPopup", AutoPopup);
            // When the element is missing, the existing list is kept as the fallback.
            VehicleColors = reader.ReadObject("VehicleColors", VehicleColors);
            Vehicles = reader.ReadObject("Vehicles", Vehicles);
        }

        /// <summary>
        ///     IXmlSerialize Implementation.
        /// </summary>
        /// <param name="writer">Writer object.</param>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteBoolean("AutoPopup", AutoPopup);
            writer.WriteObject("VehicleColors", VehicleColors);
            writer.WriteObject("Vehicles", Vehicles);
        }

        #endregion
    }
}
