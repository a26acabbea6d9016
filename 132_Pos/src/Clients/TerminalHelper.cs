/*
 * Translates between the ways the POS identifies a terminal: a TerminalType, a client GUID, a
 * numeric terminal id, an OrderSource, a ValidTerminalType flag value and a display name.
 * TerminalHelper holds the mapping methods, and each one either throws NotSupportedException or
 * falls back to a default for unmapped input. TerminalId reserves fixed numeric ids for external
 * terminals, and ClientId holds fixed GUIDs per application. SystemInformation carries a machine's
 * hardware and software details through a hand-written binary format whose trailing version byte
 * decides whether an IP address follows.
 */
#region

using System;
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.Clients;
using Pos.Resources;

#endregion

namespace Pos.Clients
{
    public class TerminalHelper
    {
        /// <summary>
        /// Only Kitchen and Register have a client GUID here; every other terminal type throws
        /// NotSupportedException.
        /// </summary>
        public static Guid GetClientIdByType(TerminalType type)
        {
            switch (type)
            {
                case TerminalType.Kitchen:
                    return ClientId.Kitchen;

                case TerminalType.Register:
                    return ClientId.Register;
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// This is not the inverse of GetTypeByOrderSource: Kitchen, CustomerPortalMobile and any
        /// other type not listed throw here.
        /// </summary>
        public static OrderSource GetOrderSource(TerminalType type)
        {
            switch (type)
            {
                case TerminalType.CustomerPortal:
                    return OrderSource.CustomerPortal;

                case TerminalType.MobileApp:
                    return OrderSource.MobileApp;

                case TerminalType.Register:
                    return OrderSource.Register;

                case TerminalType.WebService:
                    return OrderSource.WebService;
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// This is the reverse of GetClientIdByType for Register and Kitchen; any other GUID,
        /// including the other ClientId constants, throws.
        /// </summary>
        public static TerminalType GetTypeByClientId(Guid clientId)
        {
            if (clientId == ClientId.Register)
                return TerminalType.Register;

            if (clientId == ClientId.Kitchen)
                return TerminalType.Kitchen;

            throw new NotSupportedException();
        }

        /// <summary>
        /// A terminal stored in the given collection wins over the fixed ids, so its own
        /// TerminalType is returned even if the id equals a reserved value. An id with no stored
        /// terminal and no match below falls back to Register. For example, 1014 (MobileApp) gives
        /// MobileApp, but 1015 (OrderingAPI) falls through and gives Register.
        /// </summary>
        public static TerminalType GetTypeById(int id, Terminals terminals)
        {
            var terminal = terminals.GetById<Terminal>(id);
            if (terminal != null)
                return terminal.TerminalType;

            if (id == TerminalId.CustomerPortal)
                return TerminalType.CustomerPortal;

            if (id == TerminalId.CustomerPortalMobile)
                return TerminalType.CustomerPortalMobile;

            if (id == TerminalId.AdminPortal)
                return TerminalType.AdminPortal;

            if (id == TerminalId.SupportPortal)
                return TerminalType.SupportPortal;

            if (id == TerminalId.WebService)
                return TerminalType.WebService;
            
            if (id == TerminalId.MobileApp)
                return TerminalType.MobileApp;

            return TerminalType.Register;
        }

        /// <summary>
        /// Unlike GetOrderSource, this never throws, because an unlisted source maps to Register.
        /// </summary>
        public static TerminalType GetTypeByOrderSource(OrderSource orderSource)
        {
            switch (orderSource)
            {
                case OrderSource.CustomerPortal:
                    return TerminalType.CustomerPortal;

                case OrderSource.CustomerPortalMobile:
                    return TerminalType.CustomerPortalMobile;

                case OrderSource.MobileApp:
                    return TerminalType.MobileApp;

                case OrderSource.Register:
                    return TerminalType.Register;

                case OrderSource.WebService:
                    return TerminalType.WebService;

                default:
                    return TerminalType.Register;
            }
        }

        /// <summary>
        /// Register and Web-Service use literal text, while the three customer-facing types take
        /// their names from the Names resources. Kitchen, AdminPortal and other types throw.
        /// </summary>
        public static string GetTypeName(TerminalType type)
        {
            switch (type)
            {
                case TerminalType.Register:
                    return "Register";

                case TerminalType.CustomerPortal:
                    return Names.TerminalIdCustomerPortal;

                case TerminalType.CustomerPortalMobile:
                    return Names.TerminalIdCustomerPortalMobile;

                case TerminalType.MobileApp:
                    return Names.TerminalIdMobileApp;

                case TerminalType.WebService:
                    return "Web-Service";

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Converts a single terminal type into its flag in ValidTerminalType, so callers can test
        /// it against a combined mask with the Is…Valid methods. Any type without a flag, such as
        /// Kitchen, maps to None.
        /// </summary>
        public static ValidTerminalType GetValidType(TerminalType terminalType)
        {
            switch (terminalType)
            {
                case TerminalType.CustomerPortal:
                    return ValidTerminalType.CustomerPortal;

                case TerminalType.CustomerPortalMobile:
                    return ValidTerminalType.CustomerPortalMobile;

                case TerminalType.MobileApp:
                    return ValidTerminalType.MobileApp;

                case TerminalType.Register:
                    return ValidTerminalType.Register;

                case TerminalType.WebService:
                    return ValidTerminalType.WebService;

                default:
                    return ValidTerminalType.None;
            }
        }

        /// <summary>
        /// Mirrors GetValidType, but is keyed by where an order came from rather than by terminal
        /// type.
        /// </summary>
        public static ValidTerminalType GetValidTypeByOrderSource(OrderSource orderSource)
        {
            switch (orderSource)
            {
                case OrderSource.CustomerPortal:
                    return ValidTerminalType.CustomerPortal;


                case OrderSource.CustomerPortalMobile:
                    return ValidTerminalType.CustomerPortalMobile;

                case OrderSource.MobileApp:
                    return ValidTerminalType.MobileApp;

                case OrderSource.Register:
                    return ValidTerminalType.Register;

                case OrderSource.WebService:
                    return ValidTerminalType.WebService;


                default:
                    return ValidTerminalType.None;
            }
        }

        /// <summary>
        /// HasFlag is true when every bit of the CustomerPortal flag is set in the value, so a mask
        /// that combines several valid types still passes.
        /// </summary>
        public static bool IsCustomerPortalValid(ValidTerminalType validTerminalType)
        {
            return validTerminalType.HasFlag(ValidTerminalType.CustomerPortal);
        }

        public static bool IsCustomerPortalMobileValid(ValidTerminalType validTerminalType)
        {
            return validTerminalType.HasFlag(ValidTerminalType.CustomerPortalMobile);
        }

        public static bool IsRegisterValid(ValidTerminalType validTerminalType)
        {
            return validTerminalType.HasFlag(ValidTerminalType.Register);
        }

        /// <summary>
        /// Only these three terminal types count as sessioned; every portal, app and web-service
        /// type returns false.
        /// </summary>
        public static bool IsSessioned(TerminalType type)
        {
            return type == TerminalType.Register || type == TerminalType.Kitchen || type == TerminalType.LocationHost;
        }
    }

    [Serializable]
    [SerializeIgnore]
    public class SystemInformation : ISerialize
    {
        /// <summary>
        /// This is the newest layout, whose written form carries the version byte and IP address.
        /// Only the JSON constructor stamps it onto an instance.
        /// </summary>
        private const byte formatVersion = 2;
        private short _disk;
        private string _dotNetVersion;
        /// <summary>
        /// Stays 0 after the parameterless constructor, so such an instance writes the version 1
        /// layout, without a version byte or IP, until Read sets it.
        /// </summary>
        private byte _formatVersion;
        private string _ipAddress;
        private string _machineName;
        private string _operatingSystem;
        private string _processor;
        private short _ram;

        public SystemInformation()
        {
        }

        [JsonConstructor]
        public SystemInformation(string machineName, string operatingSystem, string dotNetVersion, string processor,
            short ram, short disk, string ipAddress)
        {
            _machineName = machineName;
            _operatingSystem = operatingSystem;
            _dotNetVersion = dotNetVersion;
            _processor = processor;
            _ram = ram;
            _disk = disk;
            _ipAddress = ipAddress;
            _formatVersion = formatVersion;
        }

        public short Disk => _disk;

        public string DotNetVersion => _dotNetVersion;

        public string IpAddress => _ipAddress;

        /// <summary>
        /// This is the only property with a setter, and that setter is internal, so code in this
        /// assembly can rename the machine after it is built.
        /// </summary>
        public string MachineName
        {
            get => _machineName;
            internal set => _machineName = value;
        }

        public string OperatingSystem => _operatingSystem;

        public string Processor => _processor;

        public short Ram => _ram;

        /// <summary>
        /// Fields must be read in exactly the order Write emits them: disk, .NET version, machine
        /// name, OS, processor, RAM. This order differs from the constructor's parameter order.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            _disk = reader.ReadInt16();
            _dotNetVersion = reader.ReadString();
            _machineName = reader.ReadString();
            _operatingSystem = reader.ReadString();
            _processor = reader.ReadString();
            _ram = reader.ReadInt16();

            // Version 1 data ends after RAM, so leftover bytes are taken to mean a version byte
            // follows.
            if (reader.Available > 0)
            {
                _formatVersion = reader.ReadByte();
            }
            else
            {
                // If this format version is missing, then it's the initial format, version 1
                _formatVersion = 1;
            }

            // For version 1 data the IP address is not read and keeps whatever value the field
            // already held.
            if (_formatVersion > 1)
            {
                _ipAddress = reader.ReadString();
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt16(_disk);
            writer.WriteString(_dotNetVersion);
            writer.WriteString(_machineName);
            writer.WriteString(_operatingSystem);
            writer.WriteString(_processor);
            writer.WriteInt16(_ram);

            // Version 1 data is written without a version byte, which matches Read's rule of
            // treating a stream that ends after RAM as version 1.
            if (_formatVersion > 1)
            {
                writer.WriteByte(_formatVersion);
                writer.WriteString(_ipAddress);
            }
        }
    }

    /// <summary>
    /// Ids are built from CustomerPortalMobile (1001) so they stay relative to MinClientId.
    /// CustomerPortal is 1000, WebService is 1002, AdminPortal is 1012, SupportPortal is 1013,
    /// MobileApp is 1014 and OrderingAPI is 1015.
    /// </summary>
    public static class TerminalId
    {
        /// <summary>
        /// This number MUST be less than the lowest TerminalId set in Syrator.
        /// </summary>
        public const int MinClientId = 1000;
        public const int AdminPortal = CustomerPortalMobile + 11;
        public const int CustomerPortal = MinClientId;
        public const int CustomerPortalMobile = CustomerPortal + 1;
        public const int MobileApp = CustomerPortalMobile + 13;
        public const int WebService = CustomerPortalMobile + 1;
        public const int SupportPortal = CustomerPortalMobile + 12;
        public const int OrderingAPI = SupportPortal + 2;

        /// <summary>
        /// Holds the seven reserved ids, so IsExternalTerminalId tells these built-in callers apart
        /// from terminals with ordinary ids.
        /// </summary>
        private static readonly System.Collections.Generic.HashSet<int> ExternalTerminalIds =
            new System.Collections.Generic.HashSet<int>
            {
                AdminPortal,
                CustomerPortal,
                CustomerPortalMobile,
                MobileApp,
                WebService,
                SupportPortal,
                OrderingAPI
            };

        public static bool IsExternalTerminalId(int id)
        {
            return ExternalTerminalIds.Contains(id);
        }

        /// <summary>
        /// Only five of the reserved ids have names; MobileApp, OrderingAPI and any other id return
        /// null.
        /// </summary>
        public static string GetSystemTerminalName(int id)
        {
            string result = null;
            switch (id)
            {
                case AdminPortal:
                    result = Names.TerminalIdAdminPortal;
                    break;
                case CustomerPortalMobile:
                    result = Names.TerminalIdCustomerPortalMobile;
                    break;
                case CustomerPortal:
                    result = Names.TerminalIdCustomerPortal;
                    break;
                case SupportPortal:
                    result = Names.TerminalIdSupportPortal;
                    break;
                case WebService:
                    result = Names.TerminalIdWebService;
                    break;
            }

            return result;
        }
    }

    /// <summary>
    /// Constants of all application id.
    /// </summary>
    public static class ClientId
    {
        /// <summary>
        /// These are static readonly rather than const, because C# does not allow a Guid constant.
        /// Each value is parsed once when the class is first used.
        /// </summary>
        public static readonly Guid AdminPortal = new Guid("{EB2A3F57-29F7-4b7c-91AE-C4BFE5276C7B}");
        public static readonly Guid CustomerPortal = new Guid("{B2532953-EA2D-46F1-9C03-766779FF3228}");
        public static readonly Guid CustomerPortalMobile = new Guid("{335AF558-BB62-11E1-8DB6-30DC6088709B}");
        public static readonly Guid Kitchen = new Guid("{F96BF7D0-D311-445a-8AA9-7C1759962117}");
        public static readonly Guid LaborScheduler = new Guid("{430020BE-F946-45AF-8C4F-D6A21748577E}");
        public static readonly Guid MobileApp = new Guid("{32025F5C-791B-4799-9B57-BD69CBA5DB51}");
        public static readonly Guid Register = new Guid("{9F43C49B-AFFF-44e7-A4E1-8AD08A4F62E5}");
        public static readonly Guid SettingsEditor = new Guid("{0E69C86C-523B-46F1-9B0F-758B08BE7B56}");
        public static readonly Guid WebService = new Guid("{492EBF05-52B1-4F21-BF78-767838C7AE6D}");
    }
}
