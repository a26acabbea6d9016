/*
 * Supplies the settings for the EZTexting SMS sender: a username and a password, each a property
 * set through SetProperty. The constructor fixes the inherited sender type to EZTexting, and Read
 * and Write persist both strings after the base data.
 */
using Syrator.Foundation;
using System.Runtime.Serialization;

namespace Pos.Settings
{
    [DataContract]
    public class EZTextingSenderOptions : SmsSenderOptions
    {
        [SerializeNull]
        string _password;
        [SerializeNull]
        string _username;

        #region Persistent Properties

        [DataMember]
        public string Password
        {
            get { return _password; }
            set { SetProperty(ref _password, value); }
        }
        [DataMember]
        public string Username
        {
            get { return _username; }
            set { SetProperty(ref _username, value); }
        }

        #endregion

        #region Initialization

        public EZTextingSenderOptions()
            : base(SmsSenderType.EZTexting)
        {
        }

        #endregion

        #region ISerializable Members

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Password is read before Username, the same order Write uses; changing the order on
            // one side only would swap the two values on load.
            _password = reader.ReadStringNull();
            _username = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteStringNull(_password);
            writer.WriteStringNull(_username);
        }

        #endregion
    }
}
