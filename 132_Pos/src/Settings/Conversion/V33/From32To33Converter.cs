using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Syrator.Foundation;

namespace Pos.Settings.Conversion.V33
{
    using FontColor = Pos.FontColor;
    using KitchenQueue = Pos.KitchenQueue;
    using KitchenView = Pos.KitchenView;
    using Options = Pos.Options;

    /// <summary>
    /// Converts a POS 5.0 settings file from version 32 to version 33.
    /// </summary>
    public class From32To33Converter : ISettingsConverter
    {
        /// <summary>
        /// Starts false for each new instance; steps only ever set it to true.
        /// </summary>
        private bool _changed;

        /// <summary>
        /// Migrates the settings from version 32 to version 33, if necessary.
        /// </summary>
        /// <param name="settings">The settings to migrate.</param>
        /// <param name="xml">The xml representation of the settings to migrate.</param>
        /// <returns>True if any settings were migrated, or false otherwise.</returns>
        public bool Execute(ILocationSettings settings, string xml)
        {
            // Load the settings as an XmlReader so that they can be inspected, as-needed.
            var xmlReader = new XmlReader();
            // The parsed document shows which attributes the stored file really had, as opposed to
            // defaults filled in on the settings object.
            var xDoc = XDocument.Parse(xml);
            xmlReader.Load(xml);

            // Each step copies location-level kitchen options into per-queue or per-view values,
            // so they must run before anything resets those options.
            ConvertKitchenOptionsToKitchenQueues(settings, xDoc);
            ConvertKitchenOptionToKitchenViews(settings, xDoc);
            UpdateTaxUseLocationSpecificRules(settings, xDoc);
            ConvertKitchenOptionsOrderSequencing(settings, xDoc);
            CreateBaseDrivethruOptions(settings, xDoc);

            return _changed;
        }

        /// <summary>
        /// Overwrite all KitchenQueue set to default, for those not having any explicit settings in the original file.
        /// </summary>
        /// <param name="settings">The settings to migrate.</param>
        /// <param name="xDoc">The xml representation of the kitchen section, for entries that existed before migration.</param>
        public void ConvertKitchenOptionsToKitchenQueues(ILocationSettings settings, XDocument xDoc)
        {
            // Null when the KitchenQueues element is absent, in which case every queue gets the
            // location-level values.
            var existingKitchenQueues = xDoc.Root?.Elements().FirstOrDefault(e => e.Name == "KitchenQueues")?.Elements();

            // Setup flag to indicate Kitchen Queues with at least one set option, if the field was even present in file
            var configureQueues = new List<string>();
            if (existingKitchenQueues != null)
            {
                foreach (var queue in existingKitchenQueues)
                {
                    // Having either attribute marks the queue as configured, so neither value is
                    // overwritten, even the one that was absent.
                    if (queue.Attributes("ShowUnsentOrders").Any() || queue.Attributes("CanBumpUnsentOrders").Any())
                    {
                        // Ids are compared as strings, so "07" in the file would not match queue
                        // 7. A queue with no Id attribute throws here.
                        configureQueues.Add(queue.Attributes("Id").FirstOrDefault().Value);
                    }
                }
            }

            // For KitchenQueues which did not exist in Version 32, or for which neither of the two options was present in the original file:
            // Overwrite the defaults of these two properties with the value from Version 32.
            foreach (KitchenQueue existingQueue in settings.KitchenQueues.Values)
            {
                // If the Queue was selected to be configured, don't alter its configuration options.
                if (!configureQueues.Contains(existingQueue.Id.ToString()))
                {
                    // Covers queues created after parsing as well as those left unconfigured in
                    // the file.
                    existingQueue.ShowUnsentOrders = settings.Options.Kitchen.ShowUnsentOrders;
                    existingQueue.CanBumpUnsentOrders = settings.Options.Kitchen.CanBumpUnsentOrders;
                    _changed = true;
                }
            }
        }

        /// <summary>
        /// Overwrite all KitchenView set ConsolidateLikeItems to default, for those not having any explicit settings in the original file.
        /// </summary>
        /// <param name="settings">The settings to migrate.</param>
        /// <param name="xDoc">The xml representation of the kitchen section, for entries that existed before migration.</param>
        public void ConvertKitchenOptionToKitchenViews(ILocationSettings settings, XDocument xDoc)
        {
            var existingKitchenViews = xDoc.Root?.Elements().FirstOrDefault(e => e.Name == "KitchenViews")?.Elements();
            var configureViews = new List<string>();
            if (existingKitchenViews != null)
            {
                foreach (var view in existingKitchenViews)
                {
                    // Only an explicit ConsolidateLikeItems attribute protects a view from the
                    // location-level value.
                    if (view.Attributes("ConsolidateLikeItems").Any())
                    {
                        configureViews.Add(view.Attributes("Id").FirstOrDefault().Value);
                    }
                }
            }
            // Ids are matched as text against the Id attribute, as with kitchen queues.
            foreach (KitchenView existingView in settings.KitchenViews.Values)
            {
                if (!configureViews.Contains(existingView.Id.ToString()))
                {
                    existingView.ConsolidateLikeItems = settings.Options.Kitchen.ConsolidateLikeItems;
                    _changed = true;
                }
            }
        }

        /// <summary>
        /// Sets UseLocationRules on each tax present in the original file, based on the location's state.
        /// </summary>
        /// <param name="settings">The settings to migrate.</param>
        /// <param name="xDoc">The xml representation of the settings, for entries that existed before migration.</param>
        public void UpdateTaxUseLocationSpecificRules(ILocationSettings settings, XDocument xDoc)
        {
            // Taxes in POS don't have any identifying name, only an Id, which is what existingTaxes returns.
            var locationState = xDoc.Root?.Elements().FirstOrDefault(e => e.Name == "Options")?.Elements().FirstOrDefault(e => e.Name == "Location")
                ?.Attributes().FirstOrDefault(name => name.Name == "State")?.Value;

            // Only taxes listed in the file are updated; taxes present only in the settings object
            // keep their value.
            var existingTaxes = xDoc.Root?.Elements().FirstOrDefault(e => e.Name == "Taxes")?.Elements();
            if (existingTaxes != null)
            {
                foreach (var tax in existingTaxes)
                {
                    // Entries with a missing or non-numeric Id are skipped.
                    if (int.TryParse(tax.Attributes().FirstOrDefault(attribute => attribute.Name == "Id")?.Value, out var taxId))
                    {
                        // A missing match returns a default pair whose Value is null, which the
                        // next check filters out.
                        var taxPair = settings.Taxes.FirstOrDefault(taxEntity => taxEntity.Value.Id == taxId);
                        if (taxPair.Value != null)
                        {
                            // True only when the state is "fl" in any letter case; an empty or
                            // missing state gives false.
                            taxPair.Value.UseLocationRules = !string.IsNullOrEmpty(locationState) && locationState.ToLower() == "fl";
                            // Set for every matched tax, even when the value is unchanged.
                            _changed = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Convert KitchenOptionsOrderSequenceing settings.
        /// </summary>
        /// <param name="settings">The settings to migrate.</param>
        /// <param name="xDoc">The xml representation of the kitchen section, for entries that existed before migration.</param>
        public void ConvertKitchenOptionsOrderSequencing(ILocationSettings settings, XDocument xDoc)
        {
            var prioritizeExpediterOnlyOrders
                = xDoc.Root?.Elements().FirstOrDefault(e => e.Name == "Options")?.Elements().FirstOrDefault(e => e.Name == "Kitchen")
                ?.Attributes().FirstOrDefault(name => name.Name == "PrioritizeExpediterOnlyOrders")?.Value;

            // An absent attribute is treated as false, so nothing changes.
            if (prioritizeExpediterOnlyOrders == null)
            {
                prioritizeExpediterOnlyOrders = "false";
            }

            // bool.Parse throws on anything other than true or false in any letter case, so a
            // malformed value stops the whole conversion.
            if (bool.Parse(prioritizeExpediterOnlyOrders))
            {
                // An explicit true in the file is turned off, and _changed is not set for it.
                settings.Options.Kitchen.PrioritizeExpediterOnlyOrders = false;
            }
        }

        /// <summary>
        /// Create default DriveThru vehicle color and vehicle type settings.
        /// </summary>
        /// <param name="settings">The settings to migrate.</param>
        /// <param name="xDoc">The xml representation of the settings, for entries that existed before migration.</param>
        public void CreateBaseDrivethruOptions(ILocationSettings settings, XDocument xDoc)
        {
            // Defaults are seeded only when drive-thru is untouched: auto popup off and no colours
            // or vehicles yet. Any existing entry keeps the whole section as it is.
            if (!settings.Options.DriveThru.AutoPopup && settings.Options.DriveThru.VehicleColors.Count == 0 && settings.Options.DriveThru.Vehicles.Count == 0)
            {
                // Replaces the whole DriveThru options object, so any other drive-thru setting
                // goes back to its constructor value; _changed is not set here.
                settings.Options.DriveThru = new DriveThruOptions()
                {
                    AutoPopup = false,
                    VehicleColors = new VehicleColorButtons()
                    {
                        new VehicleColorButton()
                        {
                            // Colours are (red, green, blue) bytes; each button pairs a background
                            // with a black or white font, and Rank runs from 0 in the order shown.
                            BackgroundColor = new ColorInfo((byte)255, (byte)255, (byte)255),
                            FontColor = new ColorInfo((byte)0,(byte)0, (byte)0),
                            Name = "White",
                            Rank = 0,
                            Id = 1
                        },
                        new VehicleColorButton()
                        {
                            BackgroundColor = new ColorInfo((byte)0, (byte)0, (byte)0),
                            FontColor = new ColorInfo((byte)255, (byte)255, (byte)255),
                            Name = "Black",
                            Rank = 1,
                            Id = 2
                        },
                        new VehicleColorButton()
                        {
                            BackgroundColor = new ColorInfo((byte)128, (byte)128, (byte)128),
                            FontColor = new ColorInfo((byte)0, (byte)0, (byte)0),
                            Name = "Gray",
                            Rank = 2,
                            Id = 3
                        },
                        new VehicleColorButton()
                        {
                            BackgroundColor = new ColorInfo((byte)0, (byte)0, (byte)255),
                            FontColor = new ColorInfo((byte)255, (byte)255, (byte)255),
                            Name = "Blue",
                            Rank = 3,
                            Id = 4
                        },
                        new VehicleColorButton()
                        {
                            BackgroundColor = new ColorInfo((byte)165, (byte)42, (byte)42),
                            FontColor = new ColorInfo((byte)255, (byte)255, (byte)255),
                            Name = "Brown",
                            Rank = 4,
                            Id = 5
                        },
                        new VehicleColorButton()
                        {
                            BackgroundColor = new ColorInfo((byte)0, (byte)255, (byte)0),
                            FontColor = new ColorInfo((byte)255, (byte)255, (byte)255),
                            Name = "Green",
                            Rank = 5,
                            Id = 6
                        },
                        new VehicleColorButton()
                        {
                            BackgroundColor = new ColorInfo((byte)255, (byte)165, (byte)0),
                            FontColor = new ColorInfo((byte)255, (byte)255, (byte)255),
                            Name = "Orange",
                            Rank = 6,
                            Id = 7
                        },
                        new VehicleColorButton()
                        {
                            BackgroundColor = new ColorInfo((byte)237, (byte)226, (byte)117),
                            FontColor = new ColorInfo((byte)0, (byte)0, (byte)0),
                            Name = "Gold",
                            Rank = 7,
                            Id = 8
                        },
                        new VehicleColorButton()
                        {
                            BackgroundColor = new ColorInfo((byte)255, (byte)255, (byte)0),
                            FontColor = new ColorInfo((byte)0, (byte)0, (byte)0),
                            Name = "Yellow",
                            Rank = 8,
                            Id = 9
                        },
                        new VehicleColorButton()
                        {
                            BackgroundColor = new ColorInfo((byte)255, (byte)0, (byte)0),
                            FontColor = new ColorInfo((byte)0, (byte)0, (byte)0),
                            Name = "Red",
                            Rank = 9,
                            Id = 10
                        },
                        new VehicleColorButton()
                        {
                            BackgroundColor = new ColorInfo((byte)245, (byte)245, (byte)220),
                            FontColor = new ColorInfo((byte)0, (byte)0, (byte)0),
                            Name = "Beige",
                            Rank = 10,
                            Id = 11
                        },
                        new VehicleColorButton()
                        {
                            BackgroundColor = new ColorInfo((byte)128, (byte)0, (byte)128),
                            FontColor = new ColorInfo((byte)255, (byte)255, (byte)255),
                            Name = "Purple",
                            Rank = 11,
                            Id = 12
                        }
                    },
                    Vehicles = new Vehicles()
                    {
                        new Vehicle()
                        {
                            // Vehicle Ids start at 1 and Rank at 0, so Rank is always Id minus 1.
                            Id = 1,
                            Rank = 0,
                            Type = "Car"
                        },
                        new Vehicle()
                        {
                            Id = 2,
                            Rank = 1,
                            Type = "Truck"
                        },
                        new Vehicle()
                        {
                            Id = 3,
                            Rank = 2,
                            Type = "SUV"
                        },
                        new Vehicle()
                        {
                            Id = 4,
                            Rank = 3,
                            Type = "Convertible"
                        },
                        new Vehicle()
                        {
                            Id = 5,
                            Rank = 4,
                            Type = "Motorcycle"
                        }
                    }
                };
            }
        }
    }
}
