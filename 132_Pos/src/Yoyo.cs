/*
 * Settings and model types for a point-of-sale program, each of which can save and load itself in
 * two formats: a positional binary stream through IReader/IWriter, and named XML elements through
 * IXmlReader/IXmlWriter. The binary stream carries no field names, so each binary Read must take
 * fields in exactly the order its matching Write emits them. Each XML call names its element and
 * passes a second argument that is either a default constant or the property's current value. The
 * list types write a count followed by one object per element, and the promotion class runs its
 * base class's serialization before its own fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Syrator;
using Syrator.Foundation;
using Newtonsoft.Json;
using Syrator.Settings.Common;

namespace Pos
{
	/// <summary>
	/// Loyalty provider connection settings. All strings go through the Null-aware reader and
	/// writer calls so that null values round-trip in the binary form. DiscountId is a plain Int32,
	/// while OfflineDiscountId is nullable.
	/// </summary>
	[Serializable]
	public class SessionMLoyaltyProviderOptions : LoyaltyProviderOptions, ISerialize, IXmlSerialize
	{
		public String BaseUrl { get; set; }
    
	  public String ClientID { get; set; }
    
	  public String StoreID { get; set; }
    
		[SerializeNull]
		public string APIKey { get; set; }
    
		[SerializeNull]
		public String ClientSecret { get; set; }
    
	  public int DiscountId { get; set; }
    
		[XmlSerializeDefault(null)]
		public Int32? OfflineDiscountId { get; set; }
    
	  [SerializeNull]
		public String OfflineDiscountMessage { get; set; }
    
	  [SerializeNull]
		public String QrCodeUrlOverride { get; set; }
	
		/// <summary>
		/// The field order here must match ISerialize.Write exactly. Inserting, removing or
		/// reordering one field shifts every later value in the stream.
		/// </summary>
		void ISerialize.Read( IReader reader )
		{
			BaseUrl = reader.ReadStringNull();
			ClientID = reader.ReadStringNull();
			StoreID = reader.ReadStringNull();
			APIKey = reader.ReadStringNull();
			ClientSecret = reader.ReadStringNull();
			DiscountId = reader.ReadInt32();
			OfflineDiscountId = reader.ReadInt32Null();
			OfflineDiscountMessage = reader.ReadStringNull();
			QrCodeUrlOverride = reader.ReadStringNull();
		}

		void ISerialize.Write( IWriter writer )
		{
			writer.WriteStringNull(BaseUrl);
			writer.WriteStringNull(ClientID);
			writer.WriteStringNull(StoreID);
			writer.WriteStringNull(APIKey);
			writer.WriteStringNull(ClientSecret);
			writer.WriteInt32(DiscountId);
			writer.WriteInt32Null(OfflineDiscountId);
			writer.WriteStringNull(OfflineDiscountMessage);
			writer.WriteStringNull(QrCodeUrlOverride);
		}

		/// <summary>
		/// Each XML read passes the property's current value as its second argument, so any value
		/// already set on the instance is what gets handed in for that element.
		/// </summary>
		void IXmlSerialize.Read( IXmlReader reader )
		{
			BaseUrl = reader.ReadString( "BaseUrl", BaseUrl );
			ClientID = reader.ReadString( "ClientID", ClientID );
			StoreID = reader.ReadString( "StoreID", StoreID );
			APIKey = reader.ReadString( "APIKey", APIKey );
			ClientSecret = reader.ReadString( "ClientSecret", ClientSecret );
			DiscountId = reader.ReadInt32( "DiscountId", DiscountId );
			OfflineDiscountId = reader.ReadInt32Null( "OfflineDiscountId", OfflineDiscountId );
			OfflineDiscountMessage = reader.ReadString( "OfflineDiscountMessage", OfflineDiscountMessage );
			QrCodeUrlOverride = reader.ReadString( "QrCodeUrlOverride", QrCodeUrlOverride );
		}
		
		void IXmlSerialize.Write( IXmlWriter writer )
		{
			writer.WriteString( "BaseUrl", BaseUrl );
			writer.WriteString( "ClientID", ClientID );
			writer.WriteString( "StoreID", StoreID );
			writer.WriteString( "APIKey", APIKey );
			writer.WriteString( "ClientSecret", ClientSecret );
			writer.WriteInt32( "DiscountId", DiscountId );
			writer.WriteInt32Null( "OfflineDiscountId", OfflineDiscountId );
			writer.WriteString( "OfflineDiscountMessage", OfflineDiscountMessage );
			writer.WriteString( "QrCodeUrlOverride", QrCodeUrlOverride );
		}
	}

	/// <summary>
	/// Pay-at-table settings. The Default members supply the values given to the XML reader and
	/// writer.
	/// </summary>
	[Serializable]
	public class PayAtTableOptions : ISerialize, IXmlSerialize
	{
		private const PayAtTableType DefaultPayAtTableType = PayAtTableType.None;
		/// <summary>
		/// The constructor does not assign PortNumber, so a new instance starts with PortNumber
		/// null. The XML read and write, however, pass 9000 as the default value.
		/// </summary>
		private readonly Int32? DefaultPortNumber = 9000;
		private readonly Boolean DefaultPromptForTip = true;

		[XmlSerializeDefault( "DefaultPayAtTableType" )]
		public PayAtTableType PayAtTableType { get; set; }
		[XmlSerializeDefault( "DefaultPortNumber" )]
		public Int32? PortNumber { get; set; }
		[XmlSerializeDefault( "DefaultPromptForTip" )]
		public Boolean PromptForTip { get; set; }

		/// <summary>
		/// Sets PromptForTip to true so that a freshly built instance agrees with the value the XML
		/// calls pass as the default for PromptForTip.
		/// </summary>
		public PayAtTableOptions()
		{
			this.PromptForTip = this.DefaultPromptForTip;
		}

		public void Read( IReader reader )
		{
			// The enum is stored as a single byte. Write casts it to Byte, which in an unchecked
			// context keeps only the low eight bits, so values must stay within 0 to 255 to
			// round-trip.
			this.PayAtTableType = (PayAtTableType)reader.ReadByte();
			this.PortNumber = reader.ReadInt32Null();
			this.PromptForTip = reader.ReadBoolean();
		}

		public void Write( IWriter writer )
		{
			writer.WriteByte( (Byte)this.PayAtTableType );
			writer.WriteInt32Null( this.PortNumber );
			writer.WriteBoolean( this.PromptForTip );
		}

		void IXmlSerialize.Read( IXmlReader reader )
		{
			this.PayAtTableType = reader.ReadEnum<PayAtTableType>( "PayAtTableType", PayAtTableType.None );
			this.PortNumber = reader.ReadInt32Null( "PortNumber", this.DefaultPortNumber );
			this.PromptForTip = reader.ReadBoolean( "PromptForTip", this.DefaultPromptForTip );
		}

		void IXmlSerialize.Write( IXmlWriter writer )
		{
			writer.WriteEnum<PayAtTableType>( "PayAtTableType", this.PayAtTableType, PayAtTableType.None );
			writer.WriteInt32Null( "PortNumber", this.PortNumber, this.DefaultPortNumber );
			writer.WriteBoolean( "PromptForTip", this.PromptForTip, this.DefaultPromptForTip );
		}
	}

	/// <summary>
	/// External payment settings holding a single tender id. The binary form is exactly one Int32.
	/// </summary>
	[Serializable]
	public class FenletecExternalPaymentOptions: ExternalProcessorOptions, ISerialize, IXmlSerialize
	{
		public Int32 PayPalTenderId { get; set; }

		void ISerialize.Read( IReader reader )
		{
			PayPalTenderId = reader.ReadInt32();
		}

		void ISerialize.Write( IWriter writer )
		{
			writer.WriteInt32( PayPalTenderId );
		}

		void IXmlSerialize.Read( IXmlReader reader )
		{
			PayPalTenderId = reader.ReadInt32( "PayPalTenderId", PayPalTenderId );
		}
		
		void IXmlSerialize.Write( IXmlWriter writer )
		{
			writer.WriteInt32( "PayPalTenderId", PayPalTenderId );
		}
	}

	/// <summary>
	/// Tip prompt settings: three preset amounts, a TipType that decides how they are applied, and
	/// two flags.
	/// </summary>
	[Serializable]
	public class TipAndSignatureOptions : ISerialize, IXmlSerialize
	{
		private const DialogPlacementType DefaultDialogPlacementType = DialogPlacementType.None;
		private const TipType DefaultTipType = TipType.Percent;
		private const Boolean DefaultLimitByDestination = false;
		private const Boolean DefaultRequireTipSelection = false;
		private static readonly Decimal DefaultTipAmount = 0;

		[XmlSerializeDefault("DefaultDialogPlacementType")]
		[Obsolete("This attribnuite has moved to Register", false)]
		public DialogPlacementType DialogPlacementType { get; set; }
		[XmlSerializeDefault("DefaultLimitByDestination")]
		public Boolean LimitByDestination { get; set; }
		[XmlSerializeDefault("RequireTipSelection")]
		public Boolean RequireTipSelection { get; set; }
		[XmlSerializeDefault("DefaultTipAmount")]
		public Decimal TipAmount1 { get; set; }
		[XmlSerializeDefault("DefaultTipAmount")]
		public Decimal TipAmount2 { get; set; }
		[XmlSerializeDefault("DefaultTipAmount")]
		public Decimal TipAmount3 { get; set; }
		[XmlSerializeDefault("DefaultTipType")]
		public TipType TipType { get; set; }

		/// <summary>
		/// The binary order is two Booleans, then three Decimals, then TipType as a single byte.
		/// Write must keep this same sequence.
		/// </summary>
		public void Read( IReader reader )
		{
			this.LimitByDestination = reader.ReadBoolean();
			this.RequireTipSelection = reader.ReadBoolean();
			this.TipAmount1 = reader.ReadDecimal();
			this.TipAmount2 = reader.ReadDecimal();
			this.TipAmount3 = reader.ReadDecimal();
			this.TipType = (TipType)reader.ReadByte();
		}

		public void Write( IWriter writer )
		{
			writer.WriteBoolean( this.LimitByDestination );
			writer.WriteBoolean( this.RequireTipSelection );
			writer.WriteDecimal( this.TipAmount1 );
			writer.WriteDecimal( this.TipAmount2 );
			writer.WriteDecimal( this.TipAmount3 );
			writer.WriteByte( (Byte)this.TipType );
		}

		/// <summary>
		/// Unlike several other classes here, the XML read passes the class constants rather than
		/// current property values. Reading into an existing instance therefore hands in 0 for the
		/// tip amounts and Percent for the tip type.
		/// </summary>
		public void Read( IXmlReader reader )
		{
			this.LimitByDestination = reader.ReadBoolean( "LimitByDestination", DefaultLimitByDestination );
			this.RequireTipSelection = reader.ReadBoolean( "RequireTipSelection", DefaultRequireTipSelection );
			this.TipAmount1 = reader.ReadDecimal( "TipAmount1", DefaultTipAmount );
			this.TipAmount2 = reader.ReadDecimal( "TipAmount2", DefaultTipAmount );
			this.TipAmount3 = reader.ReadDecimal( "TipAmount3", DefaultTipAmount );
			this.TipType = reader.ReadEnum<TipType>( "TipType", DefaultTipType );
		}

		/// <summary>
		/// The third argument gives the writer the default value alongside the current one for each
		/// field.
		/// </summary>
		public void Write( IXmlWriter writer )
		{
			writer.WriteBoolean( "LimitByDestination", this.LimitByDestination, DefaultLimitByDestination );
			writer.WriteBoolean( "RequireTipSelection", this.RequireTipSelection, DefaultRequireTipSelection );
			writer.WriteDecimal( "TipAmount1", this.TipAmount1, DefaultTipAmount );
			writer.WriteDecimal( "TipAmount2", this.TipAmount2, DefaultTipAmount );
			writer.WriteDecimal( "TipAmount3", this.TipAmount3, DefaultTipAmount );
			writer.WriteEnum<TipType>( "TipType", this.TipType, DefaultTipType );
		}
	}

	/// <summary>
	/// Links an Id to a ModifierGroupId. Both formats carry exactly these two Int32 values, in this
	/// order.
	/// </summary>
	[Serializable]
	public class ChitModifierGroup : ISerialize, IUniqueKeyInt32, IXmlSerialize
	{
		public Int32 Id { get; set; }

		public Int32 ModifierGroupId { get; set; }

		void ISerialize.Read( IReader reader )
		{
			Id = reader.ReadInt32();

			ModifierGroupId = reader.ReadInt32();
		}

		void ISerialize.Write( IWriter writer )
		{
			writer.WriteInt32( Id );

			writer.WriteInt32( ModifierGroupId );
		}

		void IXmlSerialize.Read( IXmlReader reader )
		{
			Id = reader.ReadInt32( "Id", Id );

			ModifierGroupId = reader.ReadInt32( "ModifierGroupId", ModifierGroupId );
		}

		void IXmlSerialize.Write( IXmlWriter writer )
		{
			writer.WriteInt32( "Id", Id );

			writer.WriteInt32( "ModifierGroupId", ModifierGroupId );
		}
	}

	/// <summary>
	/// List of ChitModifierGroup objects. The binary form is an Int32 count followed by one
	/// serialized object per element.
	/// </summary>
	[Serializable]
	public class ChitModifierGroups : List<ChitModifierGroup>, ISerialize, IXmlSerialize
	{
		void ISerialize.Read( IReader reader )
		{
			// The count comes first and sets Capacity before any item is read. A negative count,
			// or a count smaller than items the list already holds, makes the Capacity setter
			// throw ArgumentOutOfRangeException.
			int listCount = reader.ReadInt32();

			Capacity = listCount;

			for( int i = 0; i < listCount; i++ )
			{
				// Items are appended to whatever the list already contains; nothing is cleared
				// first.
				ChitModifierGroup eligibleTerminal = reader.ReadObject<ChitModifierGroup>();

				Add( eligibleTerminal );
			}
		}

		void ISerialize.Write( IWriter writer )
		{
			writer.WriteInt32( this.Count );

			foreach( ChitModifierGroup eligibleTerminal in this )
			{
				writer.WriteObject( eligibleTerminal );
			}
		}

		void IXmlSerialize.Read( IXmlReader reader )
		{
			// In XML, each element appears as an item named ModifierGroup. Write uses the same
			// name, which is what lets the read match it.
			reader.ReadObjectListItems<ChitModifierGroup>( "ModifierGroup", this );
		}

		void IXmlSerialize.Write( IXmlWriter writer )
		{
			writer.WriteObjectListItems<ChitModifierGroup>( "ModifierGroup", this );
		}
	}

	/// <summary>
	/// Drive-thru timer connection settings. The enums are written as Int32 in binary and by name
	/// through the XML enum calls.
	/// </summary>
	[Serializable]
	public class DriveThruTimerOptions : ISerialize, IXmlSerialize, IDriveThruTimerOptions
	{
		public DriveThruTimerInterfaceType InterfaceType { get; set; }

		[SerializeNull]
		public string IpAddress { get; set; }

		[XmlSerializeDefault("0")]
		public int IpPort { get; set; }

		public DriveThruTimerModel Model { get; set; }

		[XmlSerializeDefault( "0" )]
		public Int32 TerminalId { get; set; }

		/// <summary>
		/// The binary order is TerminalId, Model, InterfaceType, IpAddress, IpPort, which differs
		/// from the declaration order. Write must follow this sequence, not the property order.
		/// </summary>
		void ISerialize.Read( IReader reader )
		{
			TerminalId = reader.ReadInt32();

			Model = ( DriveThruTimerModel )reader.ReadInt32();

			InterfaceType = ( DriveThruTimerInterfaceType )reader.ReadInt32();

			IpAddress = reader.ReadStringNull();

			IpPort = reader.ReadInt32();
		}

		void ISerialize.Write( IWriter writer )
		{
			writer.WriteInt32( TerminalId );

			writer.WriteInt32( ( Int32 )Model );

			writer.WriteInt32( ( Int32 )InterfaceType );

			writer.WriteStringNull( IpAddress );

			writer.WriteInt32( IpPort );
		}

		/// <summary>
		/// Every field except IpAddress passes a fixed default (0 or None). IpAddress passes its
		/// current value instead.
		/// </summary>
		void IXmlSerialize.Read( IXmlReader reader )
		{
			TerminalId = reader.ReadInt32( "TerminalId", 0 );

			Model = reader.ReadEnum<DriveThruTimerModel>( "Model", DriveThruTimerModel.None );

			InterfaceType = reader.ReadEnum<DriveThruTimerInterfaceType>( "InterfaceType", DriveThruTimerInterfaceType.None );

			IpAddress = reader.ReadString( "IpAddress", IpAddress );

			IpPort = reader.ReadInt32( "IpPort", 0 );
		}

		void IXmlSerialize.Write( IXmlWriter writer )
		{
			writer.WriteInt32( "TerminalId", TerminalId, 0 );

			writer.WriteEnum<DriveThruTimerModel>( "Model", Model, DriveThruTimerModel.None );

			writer.WriteEnum<DriveThruTimerInterfaceType>( "InterfaceType", InterfaceType, DriveThruTimerInterfaceType.None );

			writer.WriteString( "IpAddress", IpAddress );

			writer.WriteInt32( "IpPort", IpPort, 0 );
		}
	}

	/// <summary>
	/// Pairs an Id with a TerminalId. The XML read also accepts a single Value element in place of
	/// the pair.
	/// </summary>
	[Serializable]
	public class EligibleTerminal : ISerialize, IUniqueKeyInt32, IXmlSerialize
	{
		public Int32 Id { get; set; }

		public Int32 TerminalId { get; set; }

		void ISerialize.Read( IReader reader )
		{
			Id = reader.ReadInt32();

			TerminalId = reader.ReadInt32();
		}

		void ISerialize.Write( IWriter writer )
		{
			writer.WriteInt32( Id );

			writer.WriteInt32( TerminalId );
		}

		void IXmlSerialize.Read( IXmlReader reader )
		{
			// A Value element greater than zero fills both Id and TerminalId before the named
			// elements are read. For example, Value 7 sets both to 7, and the two reads below then
			// receive 7 as their second argument.
			Int32 value = reader.ReadInt32( "Value", 0 );

			if( value > 0 )
			{
				this.Id = value;

				this.TerminalId = value;
			}

			// These reads run after the Value check, so their second argument is whatever that
			// check left in place.
			Id = reader.ReadInt32( "Id", Id );

			TerminalId = reader.ReadInt32( "TerminalId", TerminalId );
		}

		/// <summary>
		/// Only Id and TerminalId are written, never Value. Data written here therefore always
		/// takes the named-element path when read back.
		/// </summary>
		void IXmlSerialize.Write( IXmlWriter writer )
		{
			writer.WriteInt32( "Id", Id );

			writer.WriteInt32( "TerminalId", TerminalId );
		}
	}

	/// <summary>
	/// List of EligibleTerminal objects, serialized as a count followed by objects, the same way as
	/// ChitModifierGroups.
	/// </summary>
	[Serializable]
	public class EligibleTerminals : List<EligibleTerminal>, ISerialize, IXmlSerialize
	{
		void ISerialize.Read( IReader reader )
		{
			// Setting Capacity from the stream count throws ArgumentOutOfRangeException if the
			// count is negative or below the number of items already present.
			int listCount = reader.ReadInt32();

			Capacity = listCount;

			for( int i = 0; i < listCount; i++ )
			{
				EligibleTerminal eligibleTerminal = reader.ReadObject<EligibleTerminal>();

				Add( eligibleTerminal );
			}
		}

		void ISerialize.Write( IWriter writer )
		{
			writer.WriteInt32( this.Count );

			foreach( EligibleTerminal eligibleTerminal in this )
			{
				writer.WriteObject( eligibleTerminal );
			}
		}

		void IXmlSerialize.Read( IXmlReader reader )
		{
			// Each XML item is named EligibleTerminalId, and Write must use the same name for the
			// list to read back.
			reader.ReadObjectListItems<EligibleTerminal>( "EligibleTerminalId", this );
		}

		void IXmlSerialize.Write( IXmlWriter writer )
		{
			writer.WriteObjectListItems<EligibleTerminal>( "EligibleTerminalId", this );
		}
	}

	/// <summary>
	/// Links an order confirmation display (OcdId) to the terminals that may claim it, plus an
	/// AutoClaimableRegisterId.
	/// </summary>
	[Serializable]
	public class OrderConfirmationDisplayClaimableTerminalModel : IOrderConfirmationDisplayClaimableTerminalModel, ISerialize, IXmlSerialize
	{
		/// <summary>
		/// Element name for each id inside the TerminalIds XML list, used by both the read and the
		/// write.
		/// </summary>
		private const string SingleTerminalIdName = "TerminalId";

		public Int32 OcdId { get; set; }
		public Int32 AutoClaimableRegisterId { get; set; }

		public List<Int32> TerminalIds { get; private set; }

		public OrderConfirmationDisplayClaimableTerminalModel()
		{
			TerminalIds = new List<Int32>();
		}

		/// <summary>
		/// The terminalIds argument is stored by reference, not copied. The binary Read calls Clear
		/// on it, so the list must not be null when that Read is used.
		/// </summary>
		[JsonConstructor]
		public OrderConfirmationDisplayClaimableTerminalModel(
			Int32 ocdId,
			List<Int32> terminalIds,
			Int32 autoClaimableRegisterId)
		{
			OcdId = ocdId;
			TerminalIds = terminalIds;
			AutoClaimableRegisterId = autoClaimableRegisterId;
		}

		/// <summary>
		/// The binary layout is OcdId, the id count, each id, then AutoClaimableRegisterId last.
		/// For example, OcdId 1, ids [3,5] and register 2 read from the stream 1, 2, 3, 5, 2. The
		/// existing list is cleared and refilled rather than replaced.
		/// </summary>
		public void Read( IReader reader )
		{
			OcdId = reader.ReadInt32();
			int size = reader.ReadInt32();
			TerminalIds.Clear();
			for( int i = 0; i < size; i++ )
			{
				int terminalId = reader.ReadInt32();
				TerminalIds.Add( terminalId );
			}
			AutoClaimableRegisterId = reader.ReadInt32();
		}

		public void Read( IXmlReader reader )
		{
			OcdId = reader.ReadInt32( "OcdId", 0 );
			// The list returned by the reader replaces the TerminalIds property; the current list
			// is passed in as the third argument.
			TerminalIds = reader.ReadInt32List<List<Int32>>( "TerminalIds", SingleTerminalIdName, this.TerminalIds );
			AutoClaimableRegisterId = reader.ReadInt32( "AutoClaimableRegisterId", 0 );
		}

		/// <summary>
		/// Must emit the same layout the binary Read consumes, including the count before the ids
		/// and the register id after them.
		/// </summary>
		public void Write( IWriter writer )
		{
			writer.WriteInt32( OcdId );
			writer.WriteInt32( this.TerminalIds.Count );
			if( this.TerminalIds.Count > 0 )
			{
				foreach( int id in this.TerminalIds )
				{
					writer.WriteInt32( id );
				}
			}
			writer.WriteInt32(AutoClaimableRegisterId);
		}

		public void Write( IXmlWriter writer )
		{
			writer.WriteInt32( "OcdId", OcdId, 0 );
			writer.WriteInt32List( "TerminalIds", SingleTerminalIdName, this.TerminalIds );
			writer.WriteInt32("AutoClaimableRegisterId", AutoClaimableRegisterId, 0);
		}
	}

	/// <summary>
	/// List of claimable-terminal models, serialized as an Int32 count followed by objects.
	/// </summary>
	public sealed class OrderConfirmationDisplaysClaimableTerminalModels : List<OrderConfirmationDisplayClaimableTerminalModel>, IOrderConfirmationDisplaysClaimableTerminalModels, ISerialize, IXmlSerialize
	{
		public OrderConfirmationDisplaysClaimableTerminalModels()
		{}

		public OrderConfirmationDisplaysClaimableTerminalModels( int capacity )
			: base( capacity )
		{}

		public void Read( IReader reader )
		{
			// The loop bound is Capacity rather than a saved count. Capacity stays equal to the
			// stream count only while Count has not reached it, so the loop reads exactly that
			// many objects only when the list starts empty.
			Capacity = reader.ReadInt32();
			for( int i = 0; i < Capacity; i++ )
			{
				this.Add( reader.ReadObject<OrderConfirmationDisplayClaimableTerminalModel>() );
			}
		}

		public void Read( IXmlReader reader )
		{
			// Each XML item is named OrderConfirmationDisplayClaimableTerminalModel, and Write
			// must use the same name.
			reader.ReadObjectListItems<OrderConfirmationDisplayClaimableTerminalModel>( "OrderConfirmationDisplayClaimableTerminalModel", this );
		}

		public void Write( IWriter writer )
		{
			writer.WriteInt32( this.Count );
			foreach( OrderConfirmationDisplayClaimableTerminalModel orderConfirmationDisplayTerminalModel in this )
			{
				writer.WriteObject( orderConfirmationDisplayTerminalModel );
			}
		}

		public void Write( IXmlWriter writer )
		{
			writer.WriteObjectListItems<OrderConfirmationDisplayClaimableTerminalModel>( "OrderConfirmationDisplayClaimableTerminalModel", this );
		}
	}

	/// <summary>
	/// Records which terminal, if any, has claimed a display. A null TerminalId is carried by the
	/// nullable read and write calls in both formats.
	/// </summary>
	[Serializable]
	public class OrderConfirmationDisplayClaimedTerminalModel : IOrderConfirmationDisplayClaimedTerminalModel, ISerialize, IXmlSerialize
	{
		public Int32 OcdId { get; set; }
		public Int32? TerminalId { get; set; }

		public void Read( IReader reader )
		{
			OcdId = reader.ReadInt32();
			TerminalId = reader.ReadInt32Null();
		}

		public void Read( IXmlReader reader )
		{
			OcdId = reader.ReadInt32( "OcdId", 0 );
			TerminalId = reader.ReadInt32Null( "TerminalId", null );
		}

		public void Write( IWriter writer )
		{
			writer.WriteInt32( OcdId );
			writer.WriteInt32Null( TerminalId );
		}

		public void Write( IXmlWriter writer )
		{
			writer.WriteInt32( "OcdId", OcdId, 0 );
			writer.WriteInt32Null( "TerminalId", TerminalId, null );
		}
	}

	/// <summary>
	/// List of claimed-terminal models, using the same count-then-objects layout as the claimable
	/// list.
	/// </summary>
	public class OrderConfirmationDisplaysClaimedTerminalModels : List<OrderConfirmationDisplayClaimedTerminalModel>, IOrderConfirmationDisplaysClaimedTerminalModels, ISerialize, IXmlSerialize
	{
		public OrderConfirmationDisplaysClaimedTerminalModels()
		{}

		public OrderConfirmationDisplaysClaimedTerminalModels( int capacity )
			: base( capacity )
		{}

		public void Read( IReader reader )
		{
			// As in the claimable list, the loop runs to Capacity. It reads exactly the stream
			// count of objects only when the list starts empty.
			Capacity = reader.ReadInt32();
			for( int i = 0; i < Capacity; i++ )
			{
				this.Add( reader.ReadObject<OrderConfirmationDisplayClaimedTerminalModel>() );
			}
		}

		public void Read( IXmlReader reader )
		{
			reader.ReadObjectListItems<OrderConfirmationDisplayClaimedTerminalModel>( "OrderConfirmationDisplayClaimedTerminalModel", this );
		}

		public void Write( IWriter writer )
		{
			writer.WriteInt32( this.Count );
			foreach( OrderConfirmationDisplayClaimedTerminalModel orderConfirmationDisplayTerminalModel in this )
			{
				writer.WriteObject( orderConfirmationDisplayTerminalModel );
			}
		}

		public void Write( IXmlWriter writer )
		{
			writer.WriteObjectListItems<OrderConfirmationDisplayClaimedTerminalModel>( "OrderConfirmationDisplayClaimedTerminalModel", this );
		}
	}

	/// <summary>
	/// Base class for promotions whose discount is limited to items. The current rule is
	/// DiscountedItemGroups; the obsolete single group id and item list are still serialized.
	/// </summary>
	[Serializable]
  public abstract class ItemGroupRestrictedPromotion : Promotion
  {
    [Obsolete]
    public Int32 DiscountedItemGroupId { get; set; }

    [Obsolete]
    public PromotionEligibleItems DiscountedItemIds { get; set; }

    public PromotionEligibleItemGroups DiscountedItemGroups { get; set; }

    /// <summary>
    /// Both collections start out empty rather than null, so the serializers and the methods below
    /// can enumerate them on a new instance.
    /// </summary>
    public ItemGroupRestrictedPromotion( PromotionType type)
      :base(type)
    {
      this.DiscountedItemIds = new PromotionEligibleItems();
      this.DiscountedItemGroups = new PromotionEligibleItemGroups();
    }
    /// <summary>
    /// Builds the union of eligible item ids across groups not marked deleted, and the HashSet
    /// removes duplicates. For example, groups {1,2} and {2,3} plus a deleted group {4} give
    /// {1,2,3}.
    /// </summary>
    public HashSet<int> GetActiveDiscountableItemIdSet( ItemGroups itemGroups )
    {
      HashSet<int> activeDiscountableItemIdSet = new HashSet<int>();
      foreach( PromotionEligibleItemGroup itemGroup in this.DiscountedItemGroups.Where(i => !i.IsDeleted) )
      {
        activeDiscountableItemIdSet.UnionWith( itemGroup.GetEligibleItemIds( itemGroups ) );
      }
      return activeDiscountableItemIdSet;
    }

    [Obsolete("This method does not filter out deleted groups, use GetActiveDiscountableItemIdSet instead")]
    public HashSet<int> GetDiscountableItemIdSet( ItemGroups itemGroups )
    {
      HashSet<int> ret = new HashSet<int>();
      foreach( PromotionEligibleItemGroup itemGroup in this.DiscountedItemGroups )
      {
        ret.UnionWith( itemGroup.GetEligibleItemIds( itemGroups ) );
      }
      return ret;
    }

		[Obsolete]
    public IEnumerable<Int32> GetIncludedItemIds( ItemGroups itemGroups )
    {
			IEnumerable<Int32> ret = this.DiscountedItemIds.Where( obj => !obj.IsDeleted ).Select( obj => obj.ItemId );
      if( this.DiscountedItemGroupId == 0 )
			{
				return ret;
			}
			  
			return itemGroups.GetById( this.DiscountedItemGroupId ).ItemIds.Concat( ret );
    }
		
		/// <summary>
		/// The base class's fields come first, then the group id, the item list and the group list.
		/// Write below must follow the same order.
		/// </summary>
		protected override void Read( IReader reader )
		{
      base.Read( reader );
      this.DiscountedItemGroupId = reader.ReadInt32();
      this.DiscountedItemIds = reader.ReadObject<PromotionEligibleItems>();
      this.DiscountedItemGroups = reader.ReadObject<PromotionEligibleItemGroups>();
		}

		protected override void Write( IWriter writer )
		{
			base.Write( writer );
      writer.WriteInt32( this.DiscountedItemGroupId );
			writer.WriteObject( this.DiscountedItemIds );
      writer.WriteObject( this.DiscountedItemGroups );
		}

		/// <summary>
		/// The outer and item element names here must stay identical to those in the XML Write for
		/// a round trip. For the group list, the item name equals the list name.
		/// </summary>
		protected override void Read( IXmlReader reader )
		{
			base.Read( reader );
      this.DiscountedItemGroupId = reader.ReadInt32( "DiscountedItemGroupId", DiscountedItemGroupId );
      this.DiscountedItemIds = reader.ReadObjectList<PromotionEligibleItems, PromotionEligibleItem>( "DiscountedItemIds", "DiscountedItemId", this.DiscountedItemIds );
      this.DiscountedItemGroups = reader.ReadObjectList<PromotionEligibleItemGroups, PromotionEligibleItemGroup>( "DiscountedItemGroups", "DiscountedItemGroups", this.DiscountedItemGroups );
		}

		protected override void Write( IXmlWriter writer )
		{
			base.Write( writer );
      writer.WriteInt32( "DiscountedItemGroupId", this.DiscountedItemGroupId );
			writer.WriteObjectList<PromotionEligibleItem>( "DiscountedItemIds", "DiscountedItemId", this.DiscountedItemIds );
      writer.WriteObjectList<PromotionEligibleItemGroup>( "DiscountedItemGroups", "DiscountedItemGroups", this.DiscountedItemGroups );
		}
	}
}
