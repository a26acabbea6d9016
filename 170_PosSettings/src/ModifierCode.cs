/*
 * Holds one modifier code: its abbreviation, the ingredient type it applies to, its charge type,
 * an active flag and its code type. Read and Write carry these after the base named fields in the
 * same order, and each enum travels as a single byte.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A modifier code (add, no, extra ...) and how it charges.
	/// </summary>
	[DataContract]
	public class ModifierCode : NamedSettingsObject
	{
		private string _abbreviation;
		/// <summary>
		/// AppliesTo, ChargeType and Type are enums stored in one byte each, so their values must
		/// stay within 0 to 255.
		/// </summary>
		private ModifierCodeIngredientType _appliesTo;
		private ModifierCodeChargeType _chargeType;
		private bool _isActive;
		private ModifierCodeType _type;

		[DataMember]
		public string Abbreviation
		{
			get { return _abbreviation; }
			set { SetProperty(ref _abbreviation, value); }
		}

		[DataMember]
		public ModifierCodeIngredientType AppliesTo
		{
			get { return _appliesTo; }
			set { SetProperty(ref _appliesTo, value); }
		}

		[DataMember]
		public ModifierCodeChargeType ChargeType
		{
			get { return _chargeType; }
			set { SetProperty(ref _chargeType, value); }
		}

		[DataMember]
		public bool IsActive
		{
			get { return _isActive; }
			set { SetProperty(ref _isActive, value); }
		}

		[DataMember]
		public ModifierCodeType Type
		{
			get { return _type; }
			set { SetProperty(ref _type, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// May be null. The StringNull pair keeps null distinct from an empty string.
			_abbreviation = reader.ReadStringNull();
			_appliesTo = (ModifierCodeIngredientType)reader.ReadByte();
			_chargeType = (ModifierCodeChargeType)reader.ReadByte();
			// IsActive sits between the two enum bytes, so it must keep this place in both Read
			// and Write.
			_isActive = reader.ReadBoolean();
			_type = (ModifierCodeType)reader.ReadByte();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteStringNull(_abbreviation);
			writer.WriteByte((byte)_appliesTo);
			writer.WriteByte((byte)_chargeType);
			writer.WriteBoolean(_isActive);
			writer.WriteByte((byte)_type);
		}
	}
}
