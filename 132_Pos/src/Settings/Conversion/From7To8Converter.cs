/*
 * Upgrades location settings from format 7 to 8. It partly re-reads the raw version-7 XML and
 * partly edits the settings object that is already loaded. Execute loads the XML once and runs
 * four steps in a fixed order. Old loyalty email templates become EmailTemplate entries plus
 * LoyaltyEvent records, and a future-order reminder email gets its own template. Employee login
 * flags are derived from the old MagOnly flag and from card numbers. Values held on the Syrator
 * loyalty provider options are copied into future-ordering field options and loyalty cards. Each
 * step sets the shared _changed flag when it edits settings, and Execute returns that flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Settings.Conversion
{
    using CustomerFieldOptions = Pos.CustomerFieldOptions;
    using EmailTemplate = Pos.EmailTemplate;
    using LoyaltyCard = Pos.LoyaltyCard;
    using LoyaltyEvent = Pos.LoyaltyEvent;
    using LoyaltyEventOffsetType = Pos.LoyaltyEventOffsetType;

    internal class From7To8Converter : ISettingsConverter
    {
        /// <summary>
        /// Trigger values as stored in version-7 XML; UpdateEmailTemplates turns four of them into
        /// LoyaltyEvent records and keeps only the template for the other two.
        /// </summary>
        private enum LoyaltyEmailTrigger7 : byte
        {
            NewCustomer = 0,
            CustomerRegistered = 1,
            CustomerCreatedPassword = 2,
            CustomerRegistrationReminder = 3,
            CustomerBirthday = 4,
            LoyaltyActivity = 5,
        }

        /// <summary>
        /// Shape of a version-7 LoyaltyEmailTemplate element, used only to pull the old templates
        /// out of the XML, so only the XML Read is overridden.
        /// </summary>
        private class LoyaltyEmailTemplate7 : SettingsObjectBase
        {
            [XmlSerializeDefault("true")]
            public bool Active { get; set; }

            public LoyaltyEmailTrigger7 Trigger { get; set; }

            public string Subject { get; set; }

            [XmlSerializeDefault("Guid.Empty")]
            public Guid TextWebContentId { get; set; }

            [XmlSerializeDefault("Guid.Empty")]
            public Guid HtmlWebContentId { get; set; }

            [XmlSerializeDefault("0")]
            public short ExpirationDays { get; set; }

            protected override void Read(IXmlReader reader)
            {
                // Lets SettingsObjectBase read its own members before the attributes declared
                // here; UpdateEmailTemplates later relies on the inherited Id, Name and IsDeleted.
                base.Read(reader);
                Active = reader.ReadBoolean("Active", true);
                // The fallback is the current Trigger, which is NewCustomer (0) on a new object,
                // so an element without a Trigger attribute is converted as a new-customer
                // template.
                Trigger = reader.ReadEnum("Trigger", Trigger);
                Subject = reader.ReadString("Subject", Subject);
                TextWebContentId = reader.ReadGuid("TextWebContentId", Guid.Empty);
                HtmlWebContentId = reader.ReadGuid("HtmlWebContentId", Guid.Empty);
                ExpirationDays = reader.ReadInt16("ExpirationDays", 0);

                /* Previous versions may have these attribute names. */
                if (reader.ReadString("TextContentId", null) != null)
                    TextWebContentId = reader.ReadGuid("TextContentId", Guid.Empty);
                // Each older attribute name, when present, overwrites the value just read under
                // the newer name, so if an element has both TextContentId and TextWebContentId the
                // older one wins; the same holds for the HTML id.
                if (reader.ReadString("HtmlContentId", null) != null)
                    HtmlWebContentId = reader.ReadGuid("HtmlContentId", Guid.Empty);
            }
        }

        /// <summary>
        /// Shared by every step of Execute; each step sets it to true when it edits settings, and
        /// nothing in this class sets it back to false.
        /// </summary>
        private bool _changed;

        /// <summary>
        /// The xml string is parsed once and handed only to the two steps that need version-7 data
        /// the loaded settings no longer hold; the other steps read settings.Options directly.
        /// </summary>
        public bool Execute(ILocationSettings settings, string xml)
        {
            var xmlReader = new Syrator.Foundation.XmlReader();
            xmlReader.Load(xml);
            UpdateEmailTemplates(settings, xmlReader);
            UpdateEmployeeFlags(settings, xmlReader);
            UpdateFutureOrderFieldOptions(settings);
            UpdateLoyaltyCards(settings);
            return _changed;
        }

        private void UpdateEmailTemplates(ILocationSettings settings, Syrator.Foundation.XmlReader xmlReader)
        {
            // The null default lets an absent list come back as null, which the check below treats
            // as nothing to convert.
            List<LoyaltyEmailTemplate7> legacyEmailTemplates = xmlReader.ReadObjectList<List<LoyaltyEmailTemplate7>, LoyaltyEmailTemplate7>("LoyaltyEmailTemplates", "LoyaltyEmailTemplate", null);
            if (legacyEmailTemplates != null)
            {
                // ToDictionary keys the templates by Id, so two legacy templates with the same Id
                // make it throw ArgumentException; templates flagged IsDeleted are dropped before
                // any template or event is created.
                foreach (LoyaltyEmailTemplate7 legacyEmailTemplate in legacyEmailTemplates.ToDictionary(i => i.Id).Values.Where(i => !i.IsDeleted))
                {
                    // This is null when the provider is not Syrator loyalty, so the sender address
                    // becomes empty.
                    var providerOptions = settings.Options.Loyalty.ProviderOptions as SyratorLoyaltyOptions;

                    // The new template keeps the legacy Id so the events below can point at it
                    // through EmailTemplateId. The sender name is the location's DisplayName, or
                    // Location.Name when that is null or empty. The body prefers HTML: with
                    // HtmlWebContentId empty and TextWebContentId set, the text id is used, and
                    // with both empty the body id is Guid.Empty.
                    var templateToAdd = new EmailTemplate
                    {
                        Id = legacyEmailTemplate.Id,
                        Name = legacyEmailTemplate.Name,
                        FromAddress = providerOptions != null ? providerOptions.AdministratorEmail : string.Empty,
                        FromName = string.IsNullOrEmpty((settings.Options.Location as IDisplayName).DisplayName)
                            ? settings.Options.Location.Name
                            : (settings.Options.Location as IDisplayName).DisplayName,
                        Cc = string.Empty,
                        Bcc = string.Empty,
                        BodyWebContentId = legacyEmailTemplate.HtmlWebContentId != Guid.Empty
                            ? legacyEmailTemplate.HtmlWebContentId
                            : legacyEmailTemplate.TextWebContentId,
                        Subject = legacyEmailTemplate.Subject,
                    };

                    // Every non-deleted legacy template is added and marks settings changed,
                    // including the password and loyalty-activity templates, which get no event.
                    settings.EmailTemplates.Add(templateToAdd.Id, templateToAdd);
                    _changed = true;

                    // NewCustomer, CustomerRegistered and CustomerBirthday map to the matching
                    // event triggers, and each event asks LoyaltyEvents.GetNextId for its own Id,
                    // copies Active from the template and uses day offsets.
                    if (legacyEmailTemplate.Trigger == LoyaltyEmailTrigger7.NewCustomer)
                    {
                        var newCustomerEvent = new LoyaltyEvent
                        {
                            Id = settings.LoyaltyEvents.GetNextId(),
                            Name = "New Customer",
                            Trigger = LoyaltyEventTriggerType.CustomerCreated,
                            Active = legacyEmailTemplate.Active,
                            EmailTemplateId = templateToAdd.Id,
                            CustomerRegistrationStatus = CustomerRegistrationStatus.Any,
                            OffsetType = LoyaltyEventOffsetType.Days
                        };

                        settings.LoyaltyEvents.Add(newCustomerEvent);

                    }
                    else if (legacyEmailTemplate.Trigger == LoyaltyEmailTrigger7.CustomerRegistered)
                    {
                        var customerRegisteredEvent = new LoyaltyEvent
                        {
                            Id = settings.LoyaltyEvents.GetNextId(),
                            Name = "Customer Registered",
                            Trigger = LoyaltyEventTriggerType.CustomerRegistered,
                            Active = legacyEmailTemplate.Active,
                            EmailTemplateId = templateToAdd.Id,
                            CustomerRegistrationStatus = CustomerRegistrationStatus.Any,
                            OffsetType = LoyaltyEventOffsetType.Days
                        };

                        settings.LoyaltyEvents.Add(customerRegisteredEvent);

                    }
                    else if (legacyEmailTemplate.Trigger == LoyaltyEmailTrigger7.CustomerRegistrationReminder)
                    {
                        // A reminder has no trigger of its own in the new model, so it becomes a
                        // CustomerCreated event limited to UnRegistered customers. With
                        // RegistrationReminderDays of 7 the Offset is 7, and without Syrator
                        // loyalty options it is 0.
                        var registrationReminderEvent = new LoyaltyEvent
                        {
                            Id = settings.LoyaltyEvents.GetNextId(),
                            Name = "Registration Reminder",
                            Trigger = LoyaltyEventTriggerType.CustomerCreated,
                            Active = legacyEmailTemplate.Active,
                            EmailTemplateId = templateToAdd.Id,
                            CustomerRegistrationStatus = CustomerRegistrationStatus.UnRegistered,
                            OffsetType = LoyaltyEventOffsetType.Days,
                            Offset = providerOptions != null ? providerOptions.RegistrationReminderDays : (short)0
                        };

                        settings.LoyaltyEvents.Add(registrationReminderEvent);

                    }
                    else if (legacyEmailTemplate.Trigger == LoyaltyEmailTrigger7.CustomerCreatedPassword)
                    {
                        // Do nothing - Password event
                    }
                    else if (legacyEmailTemplate.Trigger == LoyaltyEmailTrigger7.CustomerBirthday)
                    {
                        var customerBirthdayEvent = new LoyaltyEvent
                        {
                            Id = settings.LoyaltyEvents.GetNextId(),
                            Name = "Customer Birthday",
                            Trigger = LoyaltyEventTriggerType.CustomerBirthday,
                            Active = legacyEmailTemplate.Active,
                            EmailTemplateId = templateToAdd.Id,
                            CustomerRegistrationStatus = CustomerRegistrationStatus.Any,
                            OffsetType = LoyaltyEventOffsetType.Days
                        };

                        settings.LoyaltyEvents.Add(customerBirthdayEvent);

                    }
                    else if (legacyEmailTemplate.Trigger == LoyaltyEmailTrigger7.LoyaltyActivity)
                    {
                        // Do nothing - Loyalty Activity event
                    }
                }
            }

            // The future-order reminder is converted only when sending is enabled and an HTML body
            // is set; otherwise no template is created and the reminder's EmailTemplateId stays as
            // it was.
            if (settings.Options.FutureOrdering.Reminder.SendEmail && settings.Options.FutureOrdering.Reminder.HtmlWebContentId != Guid.Empty)
            {
                string fromAddress;
                // Sender address precedence is the reminder's own FromEmailAddress, then the
                // Syrator loyalty AdministratorEmail, then an empty string.
                if (!string.IsNullOrEmpty(settings.Options.FutureOrdering.Reminder.FromEmailAddress))
                {
                    fromAddress = settings.Options.FutureOrdering.Reminder.FromEmailAddress;
                }
                else
                {
                    var providerOptions = settings.Options.Loyalty.ProviderOptions as SyratorLoyaltyOptions;
                    fromAddress = providerOptions != null ? providerOptions.AdministratorEmail : string.Empty;
                }

                // Unlike the loyalty templates, this one has no legacy Id, so it takes
                // EmailTemplates.GetNextId after the loyalty templates above have been added; its
                // name and subject are both fixed to "Order Reminder".
                var templateToAdd = new EmailTemplate
                {
                    Id = settings.EmailTemplates.GetNextId(),
                    Name = "Order Reminder",
                    FromAddress = fromAddress,
                    FromName = string.IsNullOrEmpty((settings.Options.Location as IDisplayName).DisplayName) ? settings.Options.Location.Name : (settings.Options.Location as IDisplayName).DisplayName,
                    Cc = string.Empty,
                    Bcc = string.Empty,
                    BodyWebContentId = settings.Options.FutureOrdering.Reminder.HtmlWebContentId,
                    Subject = "Order Reminder",
                };

                settings.EmailTemplates.Add(templateToAdd.Id, templateToAdd);
                settings.Options.FutureOrdering.Reminder.EmailTemplateId = templateToAdd.Id;
                _changed = true;
            }
        }

        /// <summary>
        /// Runs in two passes: first the old MagOnly flag from raw XML, then every loaded employee
        /// with a card number. Because the first pass runs first, its employees already have card
        /// login enabled when the second pass filters.
        /// </summary>
        private void UpdateEmployeeFlags(ILocationSettings settings, Syrator.Foundation.XmlReader xmlReader)
        {
            var employees = settings.Employees;
            var employeesReader = xmlReader.GetObjectReader("Employees");
            employeesReader.ReadChildren(i =>
            {
                // MagOnly employees become card-only, with card login on and PIN login off;
                // employees whose MagOnly is false or absent are left alone here.
                if (employeesReader.ReadBoolean("MagOnly", false))
                {
                    var id = employeesReader.ReadInt32("Id", 0);
                    // The Id read from XML indexes the loaded employees; a missing Id attribute
                    // falls back to 0.
                    var employee = employees[id];
                    employee.CanLoginWithCard = true;
                    employee.CanLoginWithPin = false;
                    _changed = true;
                }
            });

            // Any employee with a card number who cannot log in with it gets card login enabled,
            // while the PIN setting is left as it is.
            var employeesWithCardsNotEnabled = employees.Values.Where(i => !i.CardNumber.IsNullOrEmpty() && !i.CanLoginWithCard);
            foreach (var employee in employeesWithCardsNotEnabled)
            {
                employee.CanLoginWithCard = true;
                _changed = true;
            }
        }

        /// <summary>
        /// Without Syrator loyalty options this step changes nothing. Otherwise both field sets are
        /// copied field by field into new objects.
        /// </summary>
        private void UpdateFutureOrderFieldOptions(ILocationSettings settings)
        {
            if (!(settings.Options.Loyalty.ProviderOptions is SyratorLoyaltyOptions providerOptions))
                return;

            // Display fields are taken from the provider's CustomerDisplayFields and required
            // fields from InStoreRegistrationRequiredFields; the eight flags match by name.
            settings.Options.FutureOrdering.CustomerDisplayFields = new CustomerFieldOptions
            {
                FirstName = providerOptions.CustomerDisplayFields.FirstName,
                LastName = providerOptions.CustomerDisplayFields.LastName,
                Address = providerOptions.CustomerDisplayFields.Address,
                PhoneNumber = providerOptions.CustomerDisplayFields.PhoneNumber,
                EmailAddress = providerOptions.CustomerDisplayFields.EmailAddress,
                BirthDate = providerOptions.CustomerDisplayFields.BirthDate,
                Gender = providerOptions.CustomerDisplayFields.Gender,
                Payments = providerOptions.CustomerDisplayFields.Payments
            };

            settings.Options.FutureOrdering.CustomerRequiredFields = new CustomerFieldOptions
            {
                FirstName = providerOptions.InStoreRegistrationRequiredFields.FirstName,
                LastName = providerOptions.InStoreRegistrationRequiredFields.LastName,
                Address = providerOptions.InStoreRegistrationRequiredFields.Address,
                PhoneNumber = providerOptions.InStoreRegistrationRequiredFields.PhoneNumber,
                EmailAddress = providerOptions.InStoreRegistrationRequiredFields.EmailAddress,
                BirthDate = providerOptions.InStoreRegistrationRequiredFields.BirthDate,
                Gender = providerOptions.InStoreRegistrationRequiredFields.Gender,
                Payments = providerOptions.InStoreRegistrationRequiredFields.Payments
            };
            // Marks settings changed whenever Syrator loyalty options exist, even if the copied
            // values equal what was already there.
            _changed = true;
        }

        private void UpdateLoyaltyCards(ILocationSettings settings)
        {
            var providerOptions = settings.Options.Loyalty.ProviderOptions as SyratorLoyaltyOptions;
            // Without Syrator loyalty options the cards keep their RequireSwipeToAssociateAccount;
            // with them every card takes the provider value, and _changed is set only when at
            // least one card exists.
            if (providerOptions != null)
            {
                foreach (LoyaltyCard loyaltyCard in settings.LoyaltyCards.Values)
                {
                    loyaltyCard.RequireSwipeToAssociateAccount = providerOptions.RequireSwipeToAssociateAccount;
                    _changed = true;
                }
            }
        }
    }
}
