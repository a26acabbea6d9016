namespace Pos
{
    using System;
    using Syrator.Foundation;
    using Syrator;

    /// <summary>
    /// Represents a decorative control for modifier groups.
    /// </summary>
    [Serializable]
    public class GroupDecoration : PanelControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GroupDecoration"/> class.
        /// </summary>
        public GroupDecoration()
            : base(PanelControlType.GroupDecoration)
        {
        }

        /// <summary>
        /// Gets or sets the background color of the control.
        /// </summary>
        public ColorInfo BackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the border color of the control.
        /// </summary>
        public ColorInfo BorderColor { get; set; }

        /// <summary>
        /// Gets or sets the border thickness of the control.
        /// </summary>
        public double BorderThickness { get; set; }

        /// <summary>
        /// Base fields come first, then the two colours and the thickness in this exact order.
        /// Write must keep the same sequence.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            this.BackgroundColor = reader.ReadObject<ColorInfo>();
            this.BorderColor = reader.ReadObject<ColorInfo>();
            this.BorderThickness = reader.ReadDouble();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(BackgroundColor);
            writer.WriteObject(BorderColor);
            writer.WriteDouble(BorderThickness);
        }

        /// <summary>
        /// A missing element keeps the value already held, so a new instance keeps null colours and
        /// zero thickness.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            BackgroundColor = reader.ReadObject<ColorInfo>("BackgroundColor", BackgroundColor);
            BorderColor = reader.ReadObject<ColorInfo>("BorderColor", BorderColor);
            BorderThickness = reader.ReadDouble("BorderThickness", BorderThickness);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteObject("BackgroundColor", BackgroundColor);
            writer.WriteObject("BorderColor", BorderColor);
            writer.WriteDouble("BorderThickness", BorderThickness);
        }
    }
}
