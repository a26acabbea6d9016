/*
 * A panel control for refundable payments that adds an opacity value to the base panel settings.
 */
using Syrator.Foundation;
using System;
using System.Runtime.Serialization;

namespace Pos.Settings
{
    [DataContract]
    public class RefundablePaymentsControl : PanelControl
    {
        private double _opacity;

        [DataMember]
        public Double Opacity
        {
            get
            {
                return _opacity;
            }

            set
            {
                SetProperty(ref _opacity, value, "Opacity");
            }
        }

        /// <summary>
        /// Fixes the control type and enables both background and border colour options, combined
        /// as bit flags with OR.
        /// </summary>
        public RefundablePaymentsControl()
            : base(PanelControlType.RefundablePaymentsControl, PanelControlOptions.HasBackgroundColor | PanelControlOptions.HasBorderColor)
        {
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Opacity is read as a raw double with no range check, after all base panel data.
            _opacity = reader.ReadDouble();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteDouble(_opacity);
        }
    }
}
