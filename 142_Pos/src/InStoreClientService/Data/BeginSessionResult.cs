/*
 * Carries the outcome of beginning a session and defines its binary form: environment settings,
 * server time, upgrade info, server type, terminal id and an optional exception. EnvironmentInfo
 * serializes only its upgrade URL itself. Write then appends the remaining EnvironmentInfo
 * properties one by one, and Read sets them back onto the object it has just read. Feature flags
 * travel as a count followed by key and boolean pairs. Read and Write must list fields in the same
 * order, so a new field has to go in at the same position in both.
 */
using Syrator.Foundation;
using Pos.InStoreClientService.Upgrade;
using Pos.InStoreTopology;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Pos.InStoreClientService.Data
{
    public class BeginSessionResult : Syrator.Foundation.ISerialize
    {
        private int _terminalId;
        [SerializeNull]
        private Exception _exception;
        private EnvironmentInfo _environmentInfo;
        [SerializeNull]
        private DateTime _serverTime;
        [SerializeNull]
        private UpgradeInfo _upgradeInfo;
        private ServerType _serverType;

        public EnvironmentInfo EnvironmentInfo
        {
            get { return _environmentInfo; }
        }

        public Exception Exception
        {
            get { return _exception; }
        }

        public DateTime ServerTime
        {
            get { return _serverTime; }
        }

        public ServerType ServerType
        {
            get { return _serverType; }
        }

        public int TerminalId
        {
            get { return _terminalId; }
        }

        [SerializeNull]
        public UpgradeInfo UpgradeInfo
        {
            get { return _upgradeInfo; }
            set { _upgradeInfo = value; }
        }

        public BeginSessionResult()
        {
        }

        /// <summary>
        /// Newtonsoft.Json calls this constructor when deserializing and matches parameters to
        /// members by name. It takes no exception, so this constructor leaves Exception unset.
        /// </summary>
        [JsonConstructor]
        public BeginSessionResult(
            ServerType serverType,
            EnvironmentInfo environmentInfo,
            DateTime serverTime,
            UpgradeInfo upgradeInfo,
            int terminalId
        )
        {
            _serverType = serverType;
            _environmentInfo = environmentInfo;
            _serverTime = serverTime;
            _terminalId = terminalId;
            UpgradeInfo = upgradeInfo;
        }

        /// <summary>
        /// Only the exception is set; the environment info is left empty so that Write can
        /// serialize this result.
        /// </summary>
        public BeginSessionResult(Exception exception)
        {
            _exception = exception;
            _environmentInfo = new EnvironmentInfo();
        }

        /// <summary>
        /// Reads a count, then that many key and boolean pairs, and builds each FeatureFlag with
        /// the key as its name. A count of 0 yields an empty dictionary, and a repeated key makes
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        public Dictionary<string, FeatureFlag> DeserializeFeatureFlags(IReader reader)
        {
            var featureFlagsCount = reader.ReadInt32();
            var flags = new Dictionary<string, FeatureFlag>();
            for (var i = 0; i < featureFlagsCount; i++)
            {
                var key = reader.ReadString();
                var value = reader.ReadBoolean();
                flags.Add(key, new FeatureFlag(key, value));
            }

            return flags;
        }

        /// <summary>
        /// Mirrors DeserializeFeatureFlags: writes the count, then each key with its flag's Value.
        /// Only the boolean is written, so a FeatureFlag whose Name differs from its key comes back
        /// named after the key.
        /// </summary>
        public void SerializeFeatureFlags(IWriter writer, Dictionary<string, FeatureFlag> featureFlags)
        {
            // A null dictionary is written as count 0, so it reads back as an empty dictionary,
            // not null.
            if (featureFlags == null)
            {
                writer.WriteInt32(0);
                return;
            }
            writer.WriteInt32(featureFlags.Count);
            foreach (var featureFlag in featureFlags)
            {
                writer.WriteString(featureFlag.Key);
                writer.WriteBoolean(featureFlag.Value.Value);
            }
        }

        void Syrator.Foundation.ISerialize.Read(IReader reader)
        {
            // EnvironmentInfo is read first because every property assigned below is stored on
            // this instance.
            _environmentInfo = reader.ReadObject<EnvironmentInfo>();
            // A null time on the wire becomes DateTime.MinValue, because the field is not
            // nullable.
            _serverTime = reader.ReadDateTimeNull() ?? DateTime.MinValue;
            _upgradeInfo = reader.ReadObjectNull<UpgradeInfo>();
            // ServerType travels as a single byte, so only values from 0 to 255 survive the round
            // trip.
            _serverType = (ServerType)reader.ReadByte();
            _terminalId = reader.ReadInt32();
            _environmentInfo.FromStoreQueueConnectionString = reader.ReadStringNull();
            _environmentInfo.ToStoreQueueConnectionString = reader.ReadStringNull();
            _environmentInfo.InStoreGatewayConnectivityCheckPath = reader.ReadStringNull();
            _environmentInfo.InStoreGatewayDomainName = reader.ReadStringNull();
            _environmentInfo.FeatureFlags = DeserializeFeatureFlags(reader);
            _environmentInfo.InStoreFrontendServicePath = reader.ReadStringNull();
            _environmentInfo.InStoreFrontendServicePort = reader.ReadInt32Null();
            _environmentInfo.InStoreFrontendServiceAuthorizationToken = reader.ReadStringNull();
            // The exception sits between the frontend token and the master connection details;
            // Write must keep it at the same position.
            _exception = reader.ReadExceptionNull();
            _environmentInfo.MasterConnectionDetails = reader.ReadObjectNull<MasterConnectionDetails>();
            _environmentInfo.ProxyServerPath = reader.ReadStringNull();
            _environmentInfo.BackupEndpointDetails = reader.ReadObjectNull<BackupEndpointDetails>();
        }

        void Syrator.Foundation.ISerialize.Write(IWriter writer)
        {
            // This uses WriteObject rather than WriteObjectNull, and every later line dereferences
            // _environmentInfo, so the field must be set before Write runs.
            writer.WriteObject(_environmentInfo);
            writer.WriteDateTimeNull(_serverTime);
            writer.WriteObjectNull(_upgradeInfo);
            writer.WriteByte((byte)_serverType);
            writer.WriteInt32(_terminalId);
            writer.WriteStringNull(_environmentInfo.FromStoreQueueConnectionString);
            writer.WriteStringNull(_environmentInfo.ToStoreQueueConnectionString);
            writer.WriteStringNull(_environmentInfo.InStoreGatewayConnectivityCheckPath);
            writer.WriteStringNull(_environmentInfo.InStoreGatewayDomainName);
            SerializeFeatureFlags(writer, _environmentInfo.FeatureFlags);
            writer.WriteStringNull(_environmentInfo.InStoreFrontendServicePath);
            writer.WriteInt32Null(_environmentInfo.InStoreFrontendServicePort);
            writer.WriteStringNull(_environmentInfo.InStoreFrontendServiceAuthorizationToken);
            writer.WriteExceptionNull(_exception);
            writer.WriteObjectNull(_environmentInfo.MasterConnectionDetails);
            writer.WriteStringNull(_environmentInfo.ProxyServerPath);
            writer.WriteObjectNull(_environmentInfo.BackupEndpointDetails);
        }
    }
}
