/*
 * Describes a label's layout and content on top of the named settings base: height, width and
 * margin as decimals, plus an orientation, a type, a template string and a paper flag. Each value
 * has a backing field changed through SetProperty. Read and Write move the same seven values in
 * one fixed order after the base fields.
 */
namespace Pos.Settings
{
    [System.Runtime.Serialization.DataContractAttribute()]
    public class Label : NamedSettingsObject
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal Height
        {
            get
            {
                return _height;
            }
            set
            {
                SetProperty(ref _height, value, "Height");
            }
        }
        private decimal _height;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal Margin
        {
            get
            {
                return _margin;
            }
            set
            {
                SetProperty(ref _margin, value, "Margin");
            }
        }
        private decimal _margin;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Pos.Settings.LabelOrientation Orientation
        {
            get
            {
                return _orientation;
            }
            set
            {
                SetProperty(ref _orientation, value, "Orientation");
            }
        }
        private Pos.Settings.LabelOrientation _orientation;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Template
        {
            get
            {
                return _template;
            }
            set
            {
                SetProperty(ref _template, value, "Template");
            }
        }
        /// <summary>
        /// Marked SerializeNull, and read and written with the nullable string calls.
        /// </summary>
        [Syrator.Foundation.SerializeNull()]
        private string _template;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Pos.Settings.LabelType Type
        {
            get
            {
                return _type;
            }
            set
            {
                SetProperty(ref _type, value, "Type");
            }
        }
        private Pos.Settings.LabelType _type;
        /// <summary>
        /// Width is stored after Type in the stream, not next to Height and Margin, so its place in
        /// both Read and Write must stay where it is.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal Width
        {
            get
            {
                return _width;
            }
            set
            {
                SetProperty(ref _width, value, "Width");
            }
        }
        private decimal _width;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool UseStickyBackPaper
        {
            get
            {
                return _useStickyBackPaper;
            }
            set
            {
                SetProperty(ref _useStickyBackPaper, value, "UseStickyBackPaper");
            }
        }
        private bool _useStickyBackPaper;
        /// <summary>
        /// Reads base fields first, then loads straight into the backing fields, so neither the
        /// setters nor SetProperty run during a load.
        /// </summary>
        protected override void Read(Syrator.Foundation.IReader reader)
        {
            base.Read(reader);
            _height = reader.ReadDecimal();
            _margin = reader.ReadDecimal();
            _orientation = (Pos.Settings.LabelOrientation)reader.ReadByte();
            _template = reader.ReadStringNull();
            _type = (Pos.Settings.LabelType)reader.ReadByte();
            _width = reader.ReadDecimal();
            _useStickyBackPaper = reader.ReadBoolean();
        }

        /// <summary>
        /// Mirrors Read one for one. The three decimals use WriteDecimal, and the two enums are
        /// narrowed to one byte each.
        /// </summary>
        protected override void Write(Syrator.Foundation.IWriter writer)
        {
            base.Write(writer);
            writer.WriteDecimal(_height);
            writer.WriteDecimal(_margin);
            writer.WriteByte((byte)_orientation);
            writer.WriteStringNull(_template);
            writer.WriteByte((byte)_type);
            writer.WriteDecimal(_width);
            writer.WriteBoolean(_useStickyBackPaper);
        }
    }
}
