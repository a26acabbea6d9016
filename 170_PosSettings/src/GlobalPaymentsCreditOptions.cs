/*
 * Holds the Global Payments options: two address lines, a username and password, and a second
 * username and password pair labelled e-commerce. The parameterless constructor tags the instance
 * with CreditProcessor.GlobalPayments through the base class. Read and Write handle the six string
 * fields after the base data in one fixed order. CreditCardOptions stores this object behind tag
 * byte 1.
 */
using System.Runtime.Serialization;

using Syrator.Foundation;


namespace Pos.Settings
{
    [DataContract]
    public class GlobalPaymentsCreditOptions : CreditProcessorOptions
    {
        /// <summary>
        /// Takes no arguments; the processor value is fixed here and the base class exposes no way
        /// to change it afterwards.
        /// </summary>
        public GlobalPaymentsCreditOptions() : base(CreditProcessor.GlobalPayments)
        {
        }


        #region Properties - Read/Write

        [SerializeNull]
        private string _address1;
        [DataMember]
        public string Address1
        {
            get { return _address1; }
            set { SetProperty(ref _address1, value, nameof(Address1)); }
        }

        [SerializeNull]
        private string _address2;
        [DataMember]
        public string Address2
        {
            get { return _address2; }
            set { SetProperty(ref _address2, value, nameof(Address2)); }
        }

        [SerializeNull]
        private string _ecommercePassword;
        [DataMember]
        public string ECommercePassword
        {
            get { return _ecommercePassword; }
            set { SetProperty(ref _ecommercePassword, value, nameof(ECommercePassword)); }
        }

        [SerializeNull]
        private string _ecommerceUsername;
        [DataMember]
        public string ECommerceUsername
        {
            get { return _ecommerceUsername; }
            set { SetProperty(ref _ecommerceUsername, value, nameof(ECommerceUsername)); }
        }

        [SerializeNull]
        private string _password;
        [DataMember]
        public string Password
        {
            get { return _password; }
            set { SetProperty(ref _password, value, nameof(Password)); }
        }

        [SerializeNull]
        private string _username;
        [DataMember]
        public string Username
        {
            get { return _username; }
            set { SetProperty(ref _username, value, nameof(Username)); }
        }

        #endregion


        #region Serialization

        /// <summary>
        /// Reads the six strings in the same order Write emits them. The stream carries no field
        /// names, so reordering only one of the two lists would shift values into the wrong fields.
        /// For example, swapping the two password lines in Read alone would load the e-commerce
        /// password into Password.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            _address1 = reader.ReadStringNull();
            _address2 = reader.ReadStringNull();
            _ecommercePassword = reader.ReadStringNull();
            _ecommerceUsername = reader.ReadStringNull();
            _password = reader.ReadStringNull();
            _username = reader.ReadStringNull();
        }

        /// <summary>
        /// Every field uses WriteStringNull, matching the [SerializeNull] marking on each backing
        /// field, so any of the six may be null when written.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteStringNull(_address1);
            writer.WriteStringNull(_address2);
            writer.WriteStringNull(_ecommercePassword);
            writer.WriteStringNull(_ecommerceUsername);
            writer.WriteStringNull(_password);
            writer.WriteStringNull(_username);
        }

        #endregion
    }
}
