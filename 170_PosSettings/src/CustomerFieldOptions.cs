/*
 * Holds eight on/off flags as a settings object, one per customer field such as address, birthdate
 * or phone number. The flags travel by DataContract serialization of the properties, and by
 * Read/Write overrides that stream them as booleans after the base class's own data. Read and
 * Write form a pair: a flag added, removed or reordered in one must change the same way in the
 * other, or each later value in a stream lands in the wrong field.
 */
using Syrator.Foundation;
using System.Runtime.Serialization;

namespace Pos.Settings
{
    [DataContract]
    public class CustomerFieldOptions : SettingsObject
    {
        private bool _address;
        [DataMember]
        public bool Address
        {
            get { return _address; }
            set { SetProperty(ref _address, value); }
        }

        private bool _birthdate;
        [DataMember]
        public bool Birthdate
        {
            get { return _birthdate; }
            set { SetProperty(ref _birthdate, value); }
        }

        private bool _emailAddress;
        [DataMember]
        public bool EmailAddress
        {
            get { return _emailAddress; }
            set { SetProperty(ref _emailAddress, value); }
        }

        private bool _firstName;
        [DataMember]
        public bool FirstName
        {
            get { return _firstName; }
            set { SetProperty(ref _firstName, value); }
        }

        private bool _gender;
        [DataMember]
        public bool Gender
        {
            get { return _gender; }
            set { SetProperty(ref _gender, value); }
        }

        private bool _lastName;
        [DataMember]
        public bool LastName
        {
            get { return _lastName; }
            set { SetProperty(ref _lastName, value); }
        }

        private bool _payments;
        [DataMember]
        public bool Payments
        {
            get { return _payments; }
            set { SetProperty(ref _payments, value); }
        }

        private bool _phoneNumber;
        [DataMember]
        public bool PhoneNumber
        {
            get { return _phoneNumber; }
            set { SetProperty(ref _phoneNumber, value); }
        }

        #region Serialization

        /// <summary>
        /// Assigns the backing fields directly, so reading skips SetProperty; the eight reads
        /// follow the same fixed order as Write, after the base part.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            _address = reader.ReadBoolean();
            _birthdate = reader.ReadBoolean();
            _emailAddress = reader.ReadBoolean();
            _firstName = reader.ReadBoolean();
            _gender = reader.ReadBoolean();
            _lastName = reader.ReadBoolean();
            _payments = reader.ReadBoolean();
            _phoneNumber = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            // Base data goes first so that the layout matches Read, which consumes the base part
            // before the flags.
            base.Write(writer);

            writer.WriteBoolean(_address);
            writer.WriteBoolean(_birthdate);
            writer.WriteBoolean(_emailAddress);
            writer.WriteBoolean(_firstName);
            writer.WriteBoolean(_gender);
            writer.WriteBoolean(_lastName);
            writer.WriteBoolean(_payments);
            writer.WriteBoolean(_phoneNumber);
        }

        #endregion

    }
}
