/*
 * Flat data record for one staff member: contact and payroll fields, login options, discount
 * limits, job assignments, permission ids and allowed location ids. It has no logic apart from the
 * computed IsDeleted flag. Its collection properties start as empty instances, so readers can
 * iterate them without null checks unless a caller assigns null.
 */
namespace Syrator.InStoreFrontendService.Contracts.EmployeeData
{
    using System;
    using System.Collections.Generic;

    public class Employee
    {
        public string Address1 { get; set; }

        public string Address2 { get; set; }

        public string AlternateId { get; set; }

        public DateTime? Birthdate { get; set; }

        public bool CanLoginWithCard { get; set; }

        public bool CanLoginWithFinger { get; set; }

        public bool CanLoginWithPin { get; set; }

        public string CardNumber { get; set; }

        public string CellPhone { get; set; }

        public string City { get; set; }

        public int? ClockedInDiscountId { get; set; }

        public int? ClockedOutDiscountId { get; set; }

        public DateTimeOffset? Deleted { get; set; }

        public string DisplayName { get; set; }

        public string EmailAddress { get; set; }

        public bool ExportToPayroll { get; set; }

        public DateTime? FingerprintConsentDate { get; set; }

        public string FingerprintData { get; set; }

        public string FirstName { get; set; }

        public DateTime? HealthCardExpirationDate { get; set; }

        public DateTime? HireDate { get; set; }

        public Guid? HomeLocationId { get; set; }

        public string HomePhone { get; set; }

        public int Id { get; set; }

        public bool IdentificationVerified { get; set; }

        /// <summary>
        /// Computed from Deleted rather than stored, so the two cannot disagree: a null Deleted
        /// gives false and any timestamp gives true. Setting Deleted is the only way to change it.
        /// </summary>
        public bool IsDeleted => Deleted.HasValue;

        /// <summary>
        /// Each entry links this employee to a job with its own pay rate and security level id; the
        /// list starts empty.
        /// </summary>
        public List<EmployeeJob> Jobs { get; set; } = new List<EmployeeJob>();

        public string LastName { get; set; }

        public DateTimeOffset LastUpdated { get; set; }

        public bool LimitLocations { get; set; }

        public string MaritalStatus { get; set; }

        public decimal MaximumDailyDiscountAmount { get; set; }

        public int MaximumDailyDiscountCount { get; set; }

        public string Notes { get; set; }

        public bool OverrideJobDiscountOptions { get; set; }

        public bool OverrideJobLoginOptions { get; set; }

        public List<int> PermissionIds { get; set; } = new List<int>();

        public string PayrollId { get; set; }

        public string Pin { get; set; }

        public string PinSalt { get; set; }

        public string State { get; set; }

        public int TaxWithholdingAllowance { get; set; }

        public bool Terminated { get; set; }

        public DateTime? TerminationDate { get; set; }

        public string Zip { get; set; }

        /// <summary>
        /// A set, so adding the same location id twice keeps only one entry; it starts empty.
        /// </summary>
        public HashSet<Guid> ValidLocations { get; set; } = new HashSet<Guid>();
    }
}
