namespace Pos.Settings.Conversion.V26
{
    using LoyaltyProvider = Pos.LoyaltyProvider;
    using Options = Pos.Options;

    using Syrator.Foundation;
    using Pos.Clients;

    /// <summary>
    ///  Converts settings from 25's to 26's version
    /// </summary>
    internal class From25To26Converter : ISettingsConverter
    {
        private bool _changed = false;

        ///<inheritdoc cref="ISettingsConverter"/>
        public bool Execute(ILocationSettings settings, string xml)
        {
            var xmlReader = new XmlReader();
            xmlReader.Load(xml);

            UpdateFenletecLoyaltyProviderOptions(settings);
            UpdateOrderingOptionsUserConversationalOrdering(settings.Options, xmlReader);
            return this._changed;
        }
        private void UpdateOrderingOptionsUserConversationalOrdering(Options options, XmlReader xmlReader)
        {
            // Throws if Options or Ordering is missing, because the second GetObjectReader is
            // called on a null result.
            var orderingOptions = xmlReader.GetObjectReader("Options").GetObjectReader("Ordering");
            //this xml has element="UseConversationalOrdering" that represents a property "SuggestModifiers" i newer version of POS Options. This should result in read of property and map to newly added property : "EnableModifierCodeIcons"
            string useConversationalOrdering = orderingOptions.ReadString("UseConversationalOrdering");
            string enableModifierCodeIcons = orderingOptions.ReadString("EnableModifierCodeIcons");
            string enableModifierOrderingToggle = orderingOptions.ReadString("EnableModifierOrderingToggle"); //this xml has a element="EnableModifierOrderingToggle" that represents a property "ShowToggleModifierOrderingPrompt" in newer version of POS Options. This should result in read of property and map to newly added property : "EnableModifierOrderingToggle"
            // Values are read as raw strings. Only exact "True" or "False" migrate; other values
            // leave the options unchanged.
            if (string.IsNullOrEmpty(enableModifierCodeIcons))
            {
                switch(useConversationalOrdering)
                {
                    case "True":
                        options.Ordering.EnableModifierCodeIcons = true;
                        if (string.IsNullOrEmpty(enableModifierOrderingToggle))
                            options.Ordering.EnableModifierOrderingToggle = true;
                        this._changed = true;
                        break;
                    case "False":
                        options.Ordering.EnableModifierCodeIcons = false;
                        if (string.IsNullOrEmpty(enableModifierOrderingToggle))
                            options.Ordering.EnableModifierOrderingToggle = false;
                        this._changed = true;
                        break;
                }

            }

            // When both new fields are empty, EnableModifierOrderingToggle is set twice to the
            // same value.
            if (string.IsNullOrEmpty(enableModifierOrderingToggle))
            {
                switch (useConversationalOrdering)
                {
                    case "True":
                        options.Ordering.EnableModifierOrderingToggle = true;
                        this._changed = true;
                        break;
                    case "False":
                        options.Ordering.EnableModifierOrderingToggle = false;
                        this._changed = true;
                        break;
                }
            }
        }
        private void UpdateFenletecLoyaltyProviderOptions(ILocationSettings settings)
        {
            // Replaces Fenletec provider options of another type with defaults, so stored values are
            // dropped. Null options are left null.
            if (settings.Options.Loyalty.LoyaltyProvider == LoyaltyProvider.Fenletec && settings.Options.Loyalty.ProviderOptions != null && !(settings.Options.Loyalty.ProviderOptions is FenletecLoyaltyProviderOptions))
            {
                settings.Options.Loyalty.ProviderOptions = new FenletecLoyaltyProviderOptions();
                this._changed = true;
            }
        }
    }
}
