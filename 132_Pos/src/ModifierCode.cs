/*
 * Keeps modifier codes in a dictionary keyed by Id, and each code reads and writes its own fields.
 * In binary form the collection is a count and then the codes, and each key is rebuilt from the
 * code's Id on read. ModifierCode adds a charge type, a type, an active flag, an abbreviation and
 * an applies-to setting to the settings base fields. It writes them after the base data, as signed
 * bytes in binary form and with defaults in XML.
 */
#region using

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Syrator.Foundation;
using Pos.Resources;

#endregion

namespace Pos
{
	[Serializable]
	[SerializeKey("Id")]
	[XmlSerializeKey("Id")]
	public class ModifierCodes : Dictionary<int, ModifierCode>, ISerialize, IXmlSerialize
	{
		public ModifierCodes() { }

        public ModifierCodes(SerializationInfo info, StreamingContext context) : base(info, context) { }

        #region Binary Serialize

        void ISerialize.Read(IReader reader)
        {
            // No keys are stored in the stream; each is taken from value.Id, so two codes with the
            // same Id make Add throw.
            var count = reader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                var value = reader.ReadObject<ModifierCode>();
                Add(value.Id, value);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (var pair in this)
            {
                var value = pair.Value;
                writer.WriteObject(value);
            }
        }

		#endregion

		#region Xml Serialize

		void IXmlSerialize.Read(IXmlReader reader)
		{
			reader.ReadObjectDictionaryItems(
				nameof(ModifierCode),
				k => k.Id,
				this,
				XmlReadListOptions.None);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectDictionaryItems(
				nameof(ModifierCode),
				this);
		}

		#endregion
	}

	[Serializable]
    public class ModifierCode : SettingsObjectBase
    {
        #region Properties

        public ModCodeChargeType ChargeType { get; set; }

        /// <summary>
        /// Builds a new instance on each access, so callers can change it without affecting later
        /// results. The instance is inactive, has Id 0 and has an empty abbreviation.
        /// </summary>
        public static ModifierCode Default
        {
            get
            {
                return new ModifierCode
                {
                    Abbreviation = string.Empty,
                    Active = false,
                    AppliesTo = ModCodeIngredientType.Both,
                    ChargeType = ModCodeChargeType.Always,
                    Id = 0,
                    IsDeleted = false,
                    Name = Names.None,
                    Type = ModCodeType.Normal
                };
            }
        }

        [XmlSerializeDefault("ModCodeType.Normal")]
        public ModCodeType Type { get; set; }

        /// <summary>
        /// The XML default is true, but the parameterless constructor leaves Active false. A
        /// missing XML element therefore reads as active, while a newly built code is inactive.
        /// </summary>
        [XmlSerializeDefault("true")]
        public bool Active { get; set; }

        [SerializeNull]
        public string Abbreviation { get; set; }

        public ModCodeIngredientType AppliesTo { get; set; }

        #endregion

        #region Constructors

        public ModifierCode() { }

        /// <summary>
        /// The Id comes from od, and the other parameters are assigned to their matching
        /// properties.
        /// </summary>
        public ModifierCode(int od, ModCodeType nType, string name, bool bActive, string sAbbreviation, ModCodeIngredientType appliesTo, ModCodeChargeType chargeType)
        {
            Id = od;
            Type = nType;
            Name = name;
            Active = bActive;
            Abbreviation = sAbbreviation;
            AppliesTo = appliesTo;
            ChargeType = chargeType;
        }

        #endregion
		
		#region Binary Serialize

		protected override void Read(IReader reader)
		{
			base.Read(reader);

		    // The field order must match Write exactly. Enums travel as sbyte, so their values
		    // must fit in -128..127.
		    ChargeType = (ModCodeChargeType) reader.ReadSByte();
            Type = (ModCodeType) reader.ReadSByte();
            Active = reader.ReadBoolean();
            // The null-capable string pair is used on both sides, matching SerializeNull, so a
            // null abbreviation round-trips.
            Abbreviation = reader.ReadStringNull();
		    AppliesTo = (ModCodeIngredientType)reader.ReadSByte();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

		    writer.WriteSByte((sbyte)ChargeType);
            writer.WriteSByte((sbyte) Type);
            writer.WriteBoolean(Active);
            writer.WriteStringNull(Abbreviation);
		    writer.WriteSByte((sbyte)AppliesTo);
		}

		#endregion

		#region Xml Serialize

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);

            // ChargeType and AppliesTo fall back to their current values when missing. Type and
            // Active fall back to fixed defaults, Normal and true, in line with their attributes.
            ChargeType = reader.ReadEnum(nameof(ChargeType), ChargeType);
            Type = reader.ReadEnum(nameof(Type), ModCodeType.Normal);
            Active = reader.ReadBoolean(nameof(Active), true);
            Abbreviation = reader.ReadString(nameof(Abbreviation), Abbreviation);
		    AppliesTo = reader.ReadEnum(nameof(AppliesTo), AppliesTo);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);

            writer.WriteEnum(nameof(ChargeType), ChargeType);
            // Type and Active are written with their defaults, the same ones the reader uses.
            // ChargeType and AppliesTo are given no default.
            writer.WriteEnum(nameof(Type), Type, ModCodeType.Normal);
            writer.WriteBoolean(nameof(Active), Active, true);
            writer.WriteString(nameof(Abbreviation), Abbreviation);
		    writer.WriteEnum(nameof(AppliesTo), AppliesTo);
		}

		#endregion
	}
}
