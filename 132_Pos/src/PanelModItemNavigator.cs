using System;
using Syrator.Foundation;
using Syrator.Settings.Common;
using Pos.UIControls;

namespace Pos
{
   /// <summary>
   /// A panel navigator for ordering modifiers
   /// </summary>
   [Serializable]
   public class PanelModItemNavigator : PanelButtonNavigator
   {
      /// <summary>
      /// HasStickyButtons
      /// </summary>
      public bool HasStickyButtons { get; set; }

      /// <summary>
      /// Constructor
      /// </summary>
      public PanelModItemNavigator() : this(PanelControlType.ModItemNavigator)
      {
      }

      /// <summary>
      /// Protected constructor
      /// </summary>
      /// <param name="type"></param>
      protected internal PanelModItemNavigator(PanelControlType type) : base(type)
      {
         // This repeats the PanelModGroup setup, but uses a blue button template with 150 x 50
         // buttons. The serialized values are replaced on load.
         PanelButtons = new PanelButtons();

         Width = 200;
         Height = 400;
         BackgroundColor = new ColorInfo(100, 100, 100);
         BackgroundOpacity = 0.75;
         BorderColor = new ColorInfo(0, 0, 0);
         ButtonTemplate = new PanelButtonTemplate
         {
            BackgroundColor = new ColorInfo(65, 105, 225),
            Font = new FontInfo("Tahoma", 11),
            Height = 50,
            SelectedColor = new ColorInfo(128, 254, 128),
            StyleType = ButtonStyleType.Gradient,
            TextColor = new ColorInfo(255, 255, 255),
            Width = 150
            };
         CornerRadius = 10;
      }

      /// <summary>
      /// Reads this instance from the specified reader.
      /// </summary>
      /// <param name="reader">The reader.</param>
      protected override void Read(IReader reader)
      {
         // HasStickyButtons follows all base fields, so it must stay last and match the order in
         // Write.
         base.Read(reader);
         HasStickyButtons = reader.ReadBoolean();
      }


      /// <summary>
      /// Writes this instance to the specified writer.
      /// </summary>
      /// <param name="writer">The writer.</param>
      protected override void Write(IWriter writer)
      {
         base.Write(writer);
         writer.WriteBoolean(HasStickyButtons);
      }


      /// <summary>
      /// Reads this instance from the specified XML reader.
      /// </summary>
      /// <param name="reader">The XML reader.</param>
      protected override void Read(IXmlReader reader)
      {
         base.Read(reader);
         // The current value is the fallback, so an absent element keeps the constructor default
         // of false.
         HasStickyButtons = reader.ReadBoolean("HasStickyButtons", HasStickyButtons);
      }

      /// <summary>
      /// Writes this instance to the specified XML writer.
      /// </summary>
      /// <param name="writer">The XML writer.</param>
      protected override void Write(IXmlWriter writer)
      {
         base.Write(writer);
         // No default argument is passed, unlike most boolean writes in the OrderingOptions XML
         // Write.
         writer.WriteBoolean("HasStickyButtons", HasStickyButtons);
      }
   }
}
