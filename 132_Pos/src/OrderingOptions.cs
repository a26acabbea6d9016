/*
 * Holds the ordering settings: flags and ids around modifiers and button captions, plus the nested
 * AutoNumbering, IdealOrderItems, Pizza, Prompts and Scripting objects. The constructor creates
 * each nested object and sets some scalars; the rest keep their C# defaults of false, 0 or null.
 * Binary serialization writes the members positionally in one fixed order that Read must mirror.
 * XML serialization names each element after its property, passes a literal default for each
 * scalar, and writes the two collection members as lists of child elements.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
   /// <summary>
   /// Provides the option related to ordering.
   /// </summary>
   [Serializable]
   public class OrderingOptions : ISerialize, IXmlSerialize
   {
      /// <summary>
      /// Each XmlSerializeDefault string pairs with literal defaults in the XML Read and Write
      /// calls for the same property; when changing one, change the others with it.
      /// </summary>
      [XmlSerializeDefault("false")]
      public bool AllowDeferredModifiers { get; set; }

      public AutoNumberingOptions AutoNumbering { get; set; }

      [XmlSerializeDefault("true")]
      public bool AutoSelectLastOrderedItem { get; set; }

      [XmlSerializeDefault("0")]
      public int DefaultModifierCodeId { get; set; }

      [XmlSerializeDefault("0")]
      public int DefaultServerMenuId { get; set; }

      [XmlSerializeDefault("false")]
      public bool EnableModifierCodeIcons { get; set; }

      [XmlSerializeDefault("false")]
      public bool EnableModifierOrderingToggle { get; set; }

      [XmlSerializeDefault("false")]
      public bool EnableModifierQuickSubstitution { get; set; }

      [XmlSerializeDefault("false")]
      public bool ForceModifierCode { get; set; }

      public IdealOrderItems IdealOrderItems { get; set; }

      /// <summary>
      /// Null is a permitted value: the binary methods use ReadStringNull and WriteStringNull so a
      /// null survives a round trip, and the constructor leaves it null.
      /// </summary>
      [SerializeNull]
      public string ModifiedItemIndicator { get; set; }

      /// <summary>
      /// Still assigned in the constructor and carried by both formats, so removing it would change
      /// the binary layout and the XML elements.
      /// </summary>
      [Obsolete("Ordering Style is always ButtonBased")]
      [XmlSerializeDefault("OrderingStyle.ButtonBased")]
      public OrderingStyle OrderingStyle { get; set; }

      public PizzaOptions Pizza { get; set; }

      public ItemPrompts Prompts { get; set; }

      [XmlSerializeDefault("0")]
      public int QuickSubstitutionModifierCodeId { get; set; }

      public ScriptOptions Scripting { get; set; }

      [XmlSerializeDefault("false")]
      public bool ShowItemPriceOnButton { get; set; }

      [XmlSerializeDefault("false")]
      public bool ShowItemQuantityOnButton { get; set; }

      [XmlSerializeDefault("false")]
      public bool ShowModifierPriceOnButton { get; set; }

      [XmlSerializeDefault("true")]
      public bool UseStickyModifierCodes { get; set; }

      [XmlSerializeDefault("true")]
      public bool EnableModifierBypass { get; set; }

      /// <summary>
      /// Creates each nested object so none is null after construction. The explicit false
      /// assignments restate C# defaults; members not mentioned, such as AllowDeferredModifiers or
      /// DefaultModifierCodeId, start at false or 0, and ModifiedItemIndicator starts null.
      /// </summary>
      public OrderingOptions()
      {
         AutoNumbering = new AutoNumberingOptions();
         ForceModifierCode = false;
         IdealOrderItems = new IdealOrderItems();
         OrderingStyle = OrderingStyle.ButtonBased;
         Pizza = new PizzaOptions();
         Prompts = new ItemPrompts();
         Scripting = new ScriptOptions();
         ShowItemPriceOnButton = false;
         ShowModifierPriceOnButton = false;
         UseStickyModifierCodes = true;
         EnableModifierBypass = false;
      }

      /// <summary>
      /// Reads in exactly the sequence Write uses, mostly alphabetical but with
      /// EnableModifierBypass last after UseStickyModifierCodes. Any new member has to be added at
      /// the same position in both methods, or every later value in existing data is misread.
      /// </summary>
      void ISerialize.Read(IReader reader)
      {
         AllowDeferredModifiers = reader.ReadBoolean();
         AutoNumbering = reader.ReadObject<AutoNumberingOptions>();
         AutoSelectLastOrderedItem = reader.ReadBoolean();
         DefaultModifierCodeId = reader.ReadInt32();
         DefaultServerMenuId = reader.ReadInt32();
         EnableModifierCodeIcons = reader.ReadBoolean();
         EnableModifierOrderingToggle = reader.ReadBoolean();
         EnableModifierQuickSubstitution = reader.ReadBoolean();
         ForceModifierCode = reader.ReadBoolean();
         IdealOrderItems = reader.ReadObject<IdealOrderItems>();
         ModifiedItemIndicator = reader.ReadStringNull();
         // The stored integer is cast without validation, so a value such as 7 yields
         // (OrderingStyle)7 even if no such member is defined.
         OrderingStyle = (OrderingStyle)reader.ReadInt32();
         Pizza = reader.ReadObject<PizzaOptions>();
         Prompts = reader.ReadObject<ItemPrompts>();
         QuickSubstitutionModifierCodeId = reader.ReadInt32();
         Scripting = reader.ReadObject<ScriptOptions>();
         ShowItemPriceOnButton = reader.ReadBoolean();
         ShowItemQuantityOnButton = reader.ReadBoolean();
         ShowModifierPriceOnButton = reader.ReadBoolean();
         UseStickyModifierCodes = reader.ReadBoolean();
         EnableModifierBypass = reader.ReadBoolean();
      }

      /// <summary>
      /// Defines the binary layout: booleans, 32-bit integers, a nullable string and nested
      /// objects, in this exact order.
      /// </summary>
      void ISerialize.Write(IWriter writer)
      {
         writer.WriteBoolean(AllowDeferredModifiers);
         writer.WriteObject(AutoNumbering);
         writer.WriteBoolean(AutoSelectLastOrderedItem);
         writer.WriteInt32(DefaultModifierCodeId);
         writer.WriteInt32(DefaultServerMenuId);
         writer.WriteBoolean(EnableModifierCodeIcons);
         writer.WriteBoolean(EnableModifierOrderingToggle);
         writer.WriteBoolean(EnableModifierQuickSubstitution);
         writer.WriteBoolean(ForceModifierCode);
         writer.WriteObject(IdealOrderItems);
         writer.WriteStringNull(ModifiedItemIndicator);
         writer.WriteInt32((int) OrderingStyle);
         writer.WriteObject(Pizza);
         writer.WriteObject(Prompts);
         writer.WriteInt32(QuickSubstitutionModifierCodeId);
         writer.WriteObject(Scripting);
         writer.WriteBoolean(ShowItemPriceOnButton);
         writer.WriteBoolean(ShowItemQuantityOnButton);
         writer.WriteBoolean(ShowModifierPriceOnButton);
         writer.WriteBoolean(UseStickyModifierCodes);
         writer.WriteBoolean(EnableModifierBypass);
      }

      /// <summary>
      /// Scalar reads pass a literal default, while object reads pass the current, constructor-made
      /// instance; the returned value replaces the property either way.
      /// </summary>
      void IXmlSerialize.Read(IXmlReader reader)
      {
         AllowDeferredModifiers = reader.ReadBoolean("AllowDeferredModifiers", false);
         AutoNumbering = reader.ReadObject("AutoNumbering", AutoNumbering);
         AutoSelectLastOrderedItem = reader.ReadBoolean("AutoSelectLastOrderedItem", true);
         DefaultModifierCodeId = reader.ReadInt32("DefaultModifierCodeId", 0);
         DefaultServerMenuId = reader.ReadInt32("DefaultServerMenuId", 0);
         EnableModifierCodeIcons = reader.ReadBoolean("EnableModifierCodeIcons", false);
         EnableModifierOrderingToggle = reader.ReadBoolean("EnableModifierOrderingToggle", false);
         EnableModifierQuickSubstitution = reader.ReadBoolean("EnableModifierQuickSubstitution", false);
         ForceModifierCode = reader.ReadBoolean("ForceModifierCode", false);
         // In XML the collection is an IdealOrderItems element holding IdealOrderItem children,
         // and the existing collection is passed in; the binary form instead stores it as one
         // object through ReadObject.
         IdealOrderItems = reader.ReadObjectList<IdealOrderItems, IdealOrderItem>("IdealOrderItems", "IdealOrderItem", IdealOrderItems, XmlReadListOptions.None);
         // Falls back on the current value, which is null for a freshly constructed instance.
         ModifiedItemIndicator = reader.ReadString("ModifiedItemIndicator", ModifiedItemIndicator);
         OrderingStyle = reader.ReadEnum("OrderingStyle", OrderingStyle.ButtonBased);
         Pizza = reader.ReadObject("Pizza", Pizza);
         // Same list pattern as IdealOrderItems, with a Prompts element holding Prompt children.
         Prompts = reader.ReadObjectList<ItemPrompts, ItemPrompt>("Prompts", "Prompt", Prompts, XmlReadListOptions.None);
         QuickSubstitutionModifierCodeId = reader.ReadInt32("QuickSubstitutionModifierCodeId", 0);
         Scripting = reader.ReadObject("Scripting", Scripting);
         ShowItemPriceOnButton = reader.ReadBoolean("ShowItemPriceOnButton", false);
         ShowItemQuantityOnButton = reader.ReadBoolean("ShowItemQuantityOnButton", false);
         ShowModifierPriceOnButton = reader.ReadBoolean("ShowModifierPriceOnButton", false);
         UseStickyModifierCodes = reader.ReadBoolean("UseStickyModifierCodes", true);
         EnableModifierBypass = reader.ReadBoolean("EnableModifierBypass", false);
      }

      /// <summary>
      /// The third argument of each scalar write is the same literal given to the matching read
      /// call, so keep the two in step.
      /// </summary>
      void IXmlSerialize.Write(IXmlWriter writer)
      {
         writer.WriteBoolean("AllowDeferredModifiers", AllowDeferredModifiers, false);
         writer.WriteObject("AutoNumbering", AutoNumbering);
         writer.WriteBoolean("AutoSelectLastOrderedItem", AutoSelectLastOrderedItem, true);
         writer.WriteInt32("DefaultModifierCodeId", DefaultModifierCodeId, 0);
         writer.WriteInt32("DefaultServerMenuId", DefaultServerMenuId, 0);
         writer.WriteBoolean("EnableModifierCodeIcons", EnableModifierCodeIcons, false);
         writer.WriteBoolean("EnableModifierOrderingToggle", EnableModifierOrderingToggle, false);
         writer.WriteBoolean("EnableModifierQuickSubstitution", EnableModifierQuickSubstitution, false);
         writer.WriteBoolean("ForceModifierCode", ForceModifierCode, false);
         // The outer and child element names must match those in ReadObjectList above, or the list
         // reads back empty.
         writer.WriteObjectList("IdealOrderItems", "IdealOrderItem", IdealOrderItems);
         // Unlike the scalar writes, no default argument is passed here.
         writer.WriteString("ModifiedItemIndicator", ModifiedItemIndicator);
         writer.WriteEnum("OrderingStyle", OrderingStyle, OrderingStyle.ButtonBased);
         writer.WriteObject("Pizza", Pizza);
         writer.WriteObjectList("Prompts", "Prompt", Prompts);
         writer.WriteInt32("QuickSubstitutionModifierCodeId", QuickSubstitutionModifierCodeId, 0);
         writer.WriteObject("Scripting", Scripting);
         writer.WriteBoolean("ShowItemPriceOnButton", ShowItemPriceOnButton, false);
         writer.WriteBoolean("ShowItemQuantityOnButton", ShowItemQuantityOnButton, false);
         writer.WriteBoolean("ShowModifierPriceOnButton", ShowModifierPriceOnButton, false);
         writer.WriteBoolean("UseStickyModifierCodes", UseStickyModifierCodes, true);
         writer.WriteBoolean("EnableModifierBypass", EnableModifierBypass, false);
      }
   }
}
