/*
 * Plain data holder for a customer record, with addresses, attribute values, payments and phone
 * numbers as child lists that stay null unless set. The gender, signup source and status values
 * use types from the Pos namespace.
 */
namespace Syrator.InStoreFrontendService.Contracts.Customers
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A customer as the service keeps it (mapped to and from Pos.Customer; times carry their offset, the opt-in flags stay on the terminal).
    /// </summary>
    public class Customer
    {
        public string AccountNumber { get; set; }

        public List<CustomerAddress> Addresses { get; set; }

        public List<CustomerAttributeValue> AttributeValues { get; set; }

        /// <summary>
        /// BirthDate, LastEffectiveDate and LastVisit carry no offset, unlike LastEditTime and the
        /// signup and registration times.
        /// </summary>
        public DateTime? BirthDate { get; set; }

        /// <summary>
        /// CardData and the password fields are raw byte arrays.
        /// </summary>
        public byte[] CardData { get; set; }

        public string EmailAddress { get; set; }

        public string FirstName { get; set; }

        public long FirstOrderId { get; set; }

        public Pos.Gender Gender { get; set; }

        public Guid Id { get; set; }

        public bool IsDisabled { get; set; }

        public bool IsEmailAddressVerified { get; set; }

        public DateTimeOffset LastEditTime { get; set; }

        public DateTime? LastEffectiveDate { get; set; }

        public string LastName { get; set; }

        public DateTime? LastVisit { get; set; }

        public int LoyaltyCardId { get; set; }

        public int LoyaltyPlanId { get; set; }

        public byte[] Password { get; set; }

        public Guid PasswordKey { get; set; }

        public byte[] PasswordSalt { get; set; }

        public List<CustomerPayment> Payments { get; set; }

        public List<CustomerPhoneNumber> PhoneNumbers { get; set; }

        public decimal Points { get; set; }

        /// <summary>
        /// The preferred ids are non-nullable, so an unset one reads as 0.
        /// </summary>
        public int PreferredAddressId { get; set; }

        public Guid PreferredLocationId { get; set; }

        public int PreferredPhoneNumberId { get; set; }

        public DateTimeOffset? RegistrationTime { get; set; }

        public int SignupEmployeeId { get; set; }

        public Guid SignupLocationId { get; set; }

        public Pos.CustomerSource SignupSource { get; set; }

        public DateTimeOffset SignupTime { get; set; }

        /// <summary>
        /// Status is nullable, unlike SignupSource.
        /// </summary>
        public Pos.CustomerStatus? Status { get; set; }

        public bool SuppressRewards { get; set; }

        public decimal TotalSpent { get; set; }

        public int VisitCount { get; set; }
    }
}
