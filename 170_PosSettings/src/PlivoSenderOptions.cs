/*
 * Supplies the Plivo SMS sender's settings: an authorization ID, an authorization token and a
 * caller ID, each a string property set through SetProperty. The constructor fixes the inherited
 * sender type to Plivo, and Read and Write persist the three strings after the base data in one
 * shared order.
 */
using Syrator.Foundation;
using System.Runtime.Serialization;

namespace Pos.Settings
{
    [DataContract]
    public class PlivoSenderOptions : SmsSenderOptions
    {
        [SerializeNull]
        string _authorizationId;
        [SerializeNull]
        string _authorizationToken;
        [SerializeNull]
        string _callerId;

        #region Persistent Properties

        [DataMember]
        public string AuthorizationId
        {
            get { return _authorizationId; }
            set { SetProperty(ref _authorizationId, value); }
        }
        [DataMember]
        public string AuthorizationToken
        {
            get { return _authorizationToken; }
            set { SetProperty(ref _authorizationToken, value); }
        }
        [DataMember]
        public string CallerId
        {
            get { return _callerId; }
            set { SetProperty(ref _callerId, value); }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// The inherited sender type is readonly and has no setter, so this base call is the only
        /// place it gets its value.
        /// </summary>
        public PlivoSenderOptions()
            : base(SmsSenderType.Plivo)
        {
        }

        #endregion

        #region ISerializable Members

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // All three values are strings stored the same way, so Read and Write getting out of
            // order would not fail; it would silently load one value into another's field.
            _authorizationId = reader.ReadStringNull();
            _authorizationToken = reader.ReadStringNull();
            _callerId = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteStringNull(_authorizationId);
            writer.WriteStringNull(_authorizationToken);
            writer.WriteStringNull(_callerId);
        }

        #endregion
    }
}
