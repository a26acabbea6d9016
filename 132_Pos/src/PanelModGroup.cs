using System;
using Syrator.Foundation;
using Syrator.Settings.Common;
using Pos.UIControls;

namespace Pos
{
   /// <summary>
   /// Mods navigator that includes background color properties.
   /// </summary>
   /// <remarks>Really just a transparent panel with child panel buttons inside.</remarks>
   [Serializable]
   public class PanelModGroup : PanelControl, IHasButtonTemplate
   {
      /// <summary>
      /// Gets/sets the background color of the navigator.
      /// </summary>
      public ColorInfo BackgroundColor { get; set; }

      /// <summary>
      /// Gets/sets the border color of the navigator.
      /// </summary>
      public ColorInfo BorderColor { get; set; }

      /// <summary>
      /// Gets/sets the opacity of the navigator.
      /// </summary>
      public double BackgroundOpacity { get; set; }

      /// <summary>
      /// Gets/sets the button template of child buttons.
      /// </summary>
      public PanelButtonTemplate ButtonTemplate { get; set; }

      /// <summary>
      /// Gets/sets the PanelButtons for the panel
      /// </summary>
      [SerializeIgnore, TypingIgnore, XmlSerializeIgnore]
      public PanelButtons PanelButtons { get; set; }
      
      /// <summary>
      /// Initializes a new instance of the PanelModGroup class.
      /// </summary>
      public PanelModGroup() : base(PanelControlType.ModGroup)
      {
         // PanelButtons is excluded from all three serializers, so only this constructor sets it.
         // After a load it is still the empty collection created here.
         PanelButtons = new PanelButtons();

         // Defaults for a new group: a 200 x 400 grey panel at 75% opacity with 10-pixel rounded
         // corners. Loaded data overwrites the serialized ones.
         Width = 200;
         Height = 400;
         BackgroundColor = new ColorInfo(100, 100, 100);
         BackgroundOpacity = 0.75;
         BorderColor = new ColorInfo(0, 0, 0);
         CornerRadius = 10;

         // ButtonTemplate must be non-null, because the XML reader writes legacy values into it.
         ButtonTemplate = new PanelButtonTemplate
         {
            BackgroundColor = new ColorInfo(0, 128, 0),
            Font = new FontInfo("Tahoma", 11),
            SelectedColor = new ColorInfo(128, 254, 128),
            StyleType = ButtonStyleType.Gradient,
            TextColor = new ColorInfo(255, 255, 255)
         };
      }

      /// <summary>
      /// Returns the first button of the panel.
      /// </summary>
      private PanelButton GetButton()
      {
         // This returns the value of the first entry in enumeration order, or null when
         // PanelButtons is empty.
         foreach (var kvp in PanelButtons)
         {
            return kvp.Value as PanelButton;
         }
         return null;
      }
      

      /// <summary>
      /// Reads this instance from the specified reader.
      /// </summary>
      /// <param name="reader">The reader.</param>
      protected override void Read(IReader reader)
      {
         // Base fields come first. These four follow in a fixed order that must match Write.
         base.Read(reader);
         BackgroundColor = reader.ReadObject<ColorInfo>();
         BorderColor = reader.ReadObject<ColorInfo>();
         BackgroundOpacity = reader.ReadDouble();
         ButtonTemplate = reader.ReadObject<PanelButtonTemplate>();
      }
      

      /// <summary>
      /// Writes this instance to the specified writer.
      /// </summary>
      /// <param name="writer">The writer.</param>
      protected override void Write(IWriter writer)
      {
         base.Write(writer);
         writer.WriteObject(BackgroundColor);
         writer.WriteObject(BorderColor);
         writer.WriteDouble(BackgroundOpacity);
         writer.WriteObject(ButtonTemplate);
      }


      /// <summary>
      /// Reads this instance from the specified XML reader.
      /// </summary>
      /// <param name="reader">The XML reader.</param>
      protected override void Read(IXmlReader reader)
      {
         // The current values act as fallbacks, so absent elements keep the constructor defaults.
         base.Read(reader);
         BackgroundColor = reader.ReadObject("BackgroundColor", BackgroundColor);
         BorderColor = reader.ReadObject("BorderColor", BorderColor);
         BackgroundOpacity = reader.ReadDouble("BackgroundOpacity", BackgroundOpacity);
         ButtonTemplate = reader.ReadObject("ButtonTemplate", ButtonTemplate);

         // backwards compatible
         var textColor = reader.ReadObject<ColorInfo>("TextColor", null);
         if (textColor != null)
         {
            ButtonTemplate.TextColor = textColor;
         }

         var selectedColor = reader.ReadObject<ColorInfo>("SelectedColor", null);
         if (selectedColor != null)
         {
            ButtonTemplate.SelectedColor = selectedColor;
         }

         FontInfo fontInfo = reader.ReadObject<FontInfo>("Font", null);
         if (fontInfo != null)
         {
            ButtonTemplate.Font = fontInfo;
         }

         var bgColorInfo = reader.ReadObject<ColorInfo>("ButtonBackgroundColor", null);
         if (bgColorInfo != null)
         {
            ButtonTemplate.BackgroundColor = bgColorInfo;
         }

         // ReadString with a null default only tests whether the element is present. An absent
         // element therefore leaves the template's style untouched instead of forcing Normal.
         if (reader.ReadString("ButtonStyleType", null) != null)
         {
            ButtonTemplate.StyleType = reader.ReadEnum("ButtonStyleType", ButtonTemplate.StyleType);
         }

         // The same presence test applies, so an absent element keeps the current ShadowEnabled
         // rather than resetting it to false.
         if (reader.ReadString("ButtonShadowEnabled", null) != null)
         {
            ButtonTemplate.ShadowEnabled = reader.ReadBoolean("ButtonShadowEnabled", false);
         }
      }

      /// <summary>
      /// Writes this instance to the specified XML writer.
      /// </summary>
      /// <param name="writer">The XML writer.</param>
      protected override void Write(IXmlWriter writer)
      {
         base.Write(writer);
         writer.WriteObject("BackgroundColor", BackgroundColor);
         writer.WriteObject("BorderColor", BorderColor);
         writer.WriteDouble("BackgroundOpacity", BackgroundOpacity);

         // Only the template form is written. The legacy button elements handled in Read are never
         // produced.
         writer.WriteObject("ButtonTemplate", ButtonTemplate);
      }
   }
}
