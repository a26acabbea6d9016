/*
 * Flat record of a customer house account: name and address fields, contact details, a running
 * balance, and an optional limit with an EnforceLimit flag.
 */
namespace Syrator.InStoreFrontendService.Contracts.HouseAccounts
{
    public class HouseAccount
    {
        public string Address1 { get; set; }

        public string Address2 { get; set; }

        public string Address3 { get; set; }

        public string Address4 { get; set; }

        public decimal Balance { get; set; }

        public string City { get; set; }

        public string EmailAddress { get; set; }

        public bool EnforceLimit { get; set; }

        public string FirstName { get; set; }

        public int Id { get; set; }

        public bool IsActive { get; set; }

        public string LastName { get; set; }

        /// <summary>
        /// Nullable, so an account can have no limit at all; nothing in this class compares Balance
        /// with it or reads EnforceLimit.
        /// </summary>
        public decimal? Limit { get; set; }

        public string MiddleName { get; set; }

        public string Name { get; set; }

        public string Number { get; set; }

        public string Phone { get; set; }

        public string State { get; set; }

        public string Zip { get; set; }
    }
}
