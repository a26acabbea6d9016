/*
 * Holds the Hypercom processor settings: six nullable strings, each marked [SerializeNull],
 * exposed as [DataMember] properties whose setters call SetProperty. Read and Write stream them
 * after the base class's data in declaration order, always with the Null-suffixed string calls.
 */
namespace Pos.Settings
{
    using System.Runtime.Serialization;
    using Syrator.Foundation;

    [DataContract]
    public class HypercomCreditOptions : CreditProcessorOptions
    {
        [SerializeNull]
        private string _address1;
        [SerializeNull]
        private string _address2;
        [SerializeNull]
        private string _ecommercePassword;
        [SerializeNull]
        private string _ecommerceUsername;
        [SerializeNull]
        private string _password;
        [SerializeNull]
        private string _username;

        [DataMember]
        public string Address1 { get => this._address1; set => this.SetProperty(ref this._address1, value, nameof(this.Address1)); }
        [DataMember]
        public string Address2 { get => this._address2; set => this.SetProperty(ref this._address2, value, nameof(this.Address2)); }
        [DataMember]
        public string ECommercePassword { get => this._ecommercePassword; set => this.SetProperty(ref this._ecommercePassword, value, nameof(this.ECommercePassword)); }
        [DataMember]
        public string ECommerceUsername { get => this._ecommerceUsername; set => this.SetProperty(ref this._ecommerceUsername, value, nameof(this.ECommerceUsername)); }
        [DataMember]
        public string Password { get => this._password; set => this.SetProperty(ref this._password, value, nameof(this.Password)); }
        [DataMember]
        public string Username { get => this._username; set => this.SetProperty(ref this._username, value, nameof(this.Username)); }

        /// <summary>
        /// Passes CreditProcessor.Hypercom to the base constructor, so all six strings start as
        /// null.
        /// </summary>
        public HypercomCreditOptions()
            : base(CreditProcessor.Hypercom)
        {
        }

        /// <summary>
        /// base.Read runs first to consume what base.Write put at the front, then the fields come
        /// back in the order Write emitted them. Assigning the backing fields directly means
        /// SetProperty is not called during the load.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            this._address1 = reader.ReadStringNull();
            this._address2 = reader.ReadStringNull();
            this._ecommercePassword = reader.ReadStringNull();
            this._ecommerceUsername = reader.ReadStringNull();
            this._password = reader.ReadStringNull();
            this._username = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            // Uses the same base-first order as Read. Because every field here uses the same call,
            // a reordering between the two methods would load one field's text into another field,
            // for example the password into _username.
            base.Write(writer);
            writer.WriteStringNull(this._address1);
            writer.WriteStringNull(this._address2);
            writer.WriteStringNull(this._ecommercePassword);
            writer.WriteStringNull(this._ecommerceUsername);
            writer.WriteStringNull(this._password);
            writer.WriteStringNull(this._username);
        }
    }
}
