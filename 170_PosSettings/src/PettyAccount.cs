/*
 * Holds one petty cash account: its type and three flags. Write emits the base fields and then
 * these fields in declaration order, and Read restores them in the same order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A petty cash account.
	/// </summary>
	[DataContract]
	public class PettyAccount : NamedSettingsObject
	{
		private bool _affectsDeposit;
		private bool _requiresDescription;
		private PettyAccountType _type;
		/// <summary>
		/// SkimExcessCash is declared after Type, and the stream follows this declaration order
		/// rather than alphabetical order.
		/// </summary>
		private bool _skimExcessCash;

		[DataMember]
		public bool AffectsDeposit
		{
			get { return _affectsDeposit; }
			set { SetProperty(ref _affectsDeposit, value); }
		}

		[DataMember]
		public bool RequiresDescription
		{
			get { return _requiresDescription; }
			set { SetProperty(ref _requiresDescription, value); }
		}

		[DataMember]
		public PettyAccountType Type
		{
			get { return _type; }
			set { SetProperty(ref _type, value); }
		}

		[DataMember]
		public bool SkimExcessCash
		{
			get { return _skimExcessCash; }
			set { SetProperty(ref _skimExcessCash, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_affectsDeposit = reader.ReadBoolean();
			_requiresDescription = reader.ReadBoolean();
			// The account type travels as one unsigned byte, so its values must fit 0–255.
			_type = (PettyAccountType)reader.ReadByte();
			// Read last because Write emits it last.
			_skimExcessCash = reader.ReadBoolean();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean(_affectsDeposit);
			writer.WriteBoolean(_requiresDescription);
			writer.WriteByte((byte)_type);
			writer.WriteBoolean(_skimExcessCash);
		}
	}
}
