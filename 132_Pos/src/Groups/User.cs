/*
 * Holds one user account (names and contact fields, password and salt bytes, lock-out and status
 * flags, group membership, admin roles and Cognito id and username) and stores it only in the
 * binary ISerialize form, with XmlSerializeIgnore keeping it out of XML. Members marked
 * SerializeNull are the ones read and written through the Null variants of the reader and writer
 * calls. FullName is computed and marked SerializeIgnore, so it is never stored. Read must consume
 * fields in the exact order Write emits them, ending with the count-prefixed AdminRoles list.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Pos.Security;
using Pos.Security.Admin;

namespace Pos.Groups
{
    [Serializable]
    [XmlSerializeIgnore]
    public class User : ISerialize
    {
        public bool Active { get; set; }

        [SerializeNull]
        public string AlertEmailAddress { get; set; }

        public bool ChangePassword { get; set; }
        public Guid ChangePasswordKey { get; set; }

        [SerializeNull]
        public Guid? CognitoId { get; set; }

        [SerializeNull]
        public string CognitoUsername { get; set; }

        [SerializeNull]
        public string EmailAddress { get; set; }

        public bool EnableMFA { get; set; }

        public short FailedAttempts { get; set; }

        [SerializeNull]
        public string FirstName { get; set; }

        [SerializeIgnore]
        public string FullName
        {
            // Joins the names with one space when both are present; if one is null or empty the
            // other is returned as is. Example: FirstName "Ann" with LastName "" gives "Ann"; with
            // both empty, LastName is returned, which may be null.
            get
            {
                if (string.IsNullOrEmpty(FirstName))
                    return LastName;
                if (string.IsNullOrEmpty(LastName))
                    return FirstName;
                return FirstName + " " + LastName;
            }
        }

        public UserGroups Groups { get; set; }
        public bool HasAllRights { get; set; }
        public Guid Id { get; set; }
        public bool IsDeleted { get; set; }

        [SerializeNull]
        public string LastName { get; set; }

        public bool LimitGroups { get; set; }
        public bool LimitLocations { get; set; }
        public bool LimitRoles { get; set; }
        public DateTime LockedUntil { get; set; }

        [SerializeNull]
        public byte[] Password { get; set; }

        public DateTime PasswordCreated { get; set; }

        [SerializeNull]
        public byte[] PasswordSalt { get; set; }

        [SerializeNull]
        public string PhoneNumber { get; set; }

        [SerializeNull]
        public string UserName { get; set; }
        public UserType UserType { get; set; }

        public List<AdminRole> AdminRoles { get; set; } = new List<AdminRole>();

        /// <summary>
        /// A new user starts active, of type Customer, with an empty UserGroups and the empty
        /// AdminRoles list from its initializer.
        /// </summary>
        public User()
        {
            Groups = new UserGroups();
            Active = true;
            UserType = UserType.Customer;
        }
        public string GetAuditName()
        {
            // Falls back to UserName when there is no usable full name; the result is null or
            // empty when UserName is too.
            string auditName = FullName;
            if (string.IsNullOrEmpty(auditName))
                auditName = UserName;
            return auditName;
        }


        #region ISerialize Members

        void ISerialize.Read(IReader reader)
        {
            // Fields come in the exact order Write emits them, which differs from the declaration
            // order; a new field must be added at the same point in both methods.
            Id = reader.ReadGuid();
            PasswordSalt = reader.ReadByteArrayNull();
            UserName = reader.ReadStringNull();
            FirstName = reader.ReadStringNull();
            LastName = reader.ReadStringNull();
            EmailAddress = reader.ReadStringNull();
            EnableMFA = reader.ReadBoolean();
            AlertEmailAddress = reader.ReadStringNull();
            PhoneNumber = reader.ReadStringNull();
            Password = reader.ReadByteArrayNull();
            FailedAttempts = reader.ReadInt16();
            Active = reader.ReadBoolean();
            ChangePassword = reader.ReadBoolean();
            LockedUntil = reader.ReadDateTime();
            PasswordCreated = reader.ReadDateTime();
            HasAllRights = reader.ReadBoolean();
            IsDeleted = reader.ReadBoolean();
            // UserType travels as one byte, so only enum values from 0 to 255 round-trip.
            this.UserType = (UserType)reader.ReadByte();
            LimitGroups = reader.ReadBoolean();
            LimitLocations = reader.ReadBoolean();
            ChangePasswordKey = reader.ReadGuid();
            CognitoId = reader.ReadGuidNull();
            CognitoUsername = reader.ReadStringNull();
            this.Groups = reader.ReadObject<UserGroups>();
            LimitRoles = reader.ReadBoolean();
            // AdminRoles is replaced rather than appended to; a negative count makes the List
            // constructor throw ArgumentOutOfRangeException.
            int length = reader.ReadInt32();
            this.AdminRoles = new List<AdminRole>(length);
            for (int i = 0; i < length; i++)
            {
                AdminRole item = reader.ReadObject<AdminRole>();
                this.AdminRoles.Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteGuid(Id);
            writer.WriteByteArrayNull(PasswordSalt);
            writer.WriteStringNull(UserName);
            writer.WriteStringNull(FirstName);
            writer.WriteStringNull(LastName);
            writer.WriteStringNull(EmailAddress);
            writer.WriteBoolean(EnableMFA);
            writer.WriteStringNull(AlertEmailAddress);
            writer.WriteStringNull(PhoneNumber);
            writer.WriteByteArrayNull(Password);
            writer.WriteInt16(FailedAttempts);
            writer.WriteBoolean(Active);
            writer.WriteBoolean(ChangePassword);
            writer.WriteDateTime(LockedUntil);
            writer.WriteDateTime(PasswordCreated);
            writer.WriteBoolean(HasAllRights);
            writer.WriteBoolean(IsDeleted);
            writer.WriteByte((byte)UserType);
            writer.WriteBoolean(LimitGroups);
            writer.WriteBoolean(LimitLocations);
            writer.WriteGuid(ChangePasswordKey);
            writer.WriteGuidNull(CognitoId);
            writer.WriteStringNull(CognitoUsername);
            writer.WriteObject(Groups);
            writer.WriteBoolean(LimitRoles);
            // AdminRoles must be non-null here, because its Count is written before the items and
            // Read depends on that count.
            writer.WriteInt32(AdminRoles.Count);
            foreach (AdminRole role in AdminRoles)
                writer.WriteObject(role);
        }
        #endregion
    }
}
