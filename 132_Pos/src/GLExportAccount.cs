/*
 * Base for the GL export account records, holding the shared class, credit and debit account, id,
 * memo and name fields and writing them to binary and XML streams. The explicit interface methods
 * forward to the protected virtual Read and Write methods. Subclasses override those, call base
 * first, then append their own key field.
 */
using System;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
	[Serializable]
	abstract public class GLExportAccount : ISerialize, IUniqueKeyInt32, IXmlSerialize
	{
		[SerializeNull]
public string Class { get; set; }
		[SerializeNull]
public string CreditAccount { get; set; }
		[SerializeNull]
public string DebitAccount { get; set; }
public int Id { get; set; }
		[SerializeNull]
public string Memo { get; set; }
		[SerializeNull]
public string Name { get; set; }

		void ISerialize.Read(IReader reader)
		{
			this.Read(reader);
		}

		void ISerialize.Write(IWriter writer)
		{
			this.Write(writer);
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			this.Read(reader);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			this.Write(writer);
		}

		/// <summary>
		/// Binary fields are read by position, so this order must stay the same as in Write, and
		/// subclasses may add fields only after calling base.
		/// </summary>
		protected virtual void Read(IReader reader)
		{
			Class = reader.ReadStringNull();
			CreditAccount = reader.ReadStringNull();
			DebitAccount = reader.ReadStringNull();
			Id = reader.ReadInt32();
			Memo = reader.ReadStringNull();
			Name = reader.ReadStringNull();
		}

		protected virtual void Write(IWriter writer)
		{
			writer.WriteStringNull(Class);
			writer.WriteStringNull(CreditAccount);
			writer.WriteStringNull(DebitAccount);
			writer.WriteInt32(Id);
			writer.WriteStringNull(Memo);
			writer.WriteStringNull(Name);
		}

		/// <summary>
		/// Each XML read passes the property's current value as its default argument, while the
		/// binary read does not depend on any prior state.
		/// </summary>
		protected virtual void Read(IXmlReader reader)
		{
			Class = reader.ReadString("Class", Class);
			CreditAccount = reader.ReadString("CreditAccount", CreditAccount);
			DebitAccount = reader.ReadString("DebitAccount", DebitAccount);
			Id = reader.ReadInt32("Id", Id);
			Memo = reader.ReadString("Memo", Memo);
			Name = reader.ReadString("Name", Name);
		}

		protected virtual void Write(IXmlWriter writer)
		{
			writer.WriteString("Class", Class);
			writer.WriteString("CreditAccount", CreditAccount);
			writer.WriteString("DebitAccount", DebitAccount);
			writer.WriteInt32("Id", Id);
			writer.WriteString("Memo", Memo);
			writer.WriteString("Name", Name);
		}
	};
}
