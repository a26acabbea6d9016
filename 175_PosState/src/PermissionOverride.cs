/*
 * Records who approved a permission override, for which button, on which business date and at
 * which location, and how the approval was given.
 */
namespace Pos.State
{
    using System;

    using Data;

    public class PermissionOverride
    {
        #region Public Properties

        /// <summary>
        /// The approval method (for stateless, entering correct password i.e. Remote requests Admin Override.
        /// Does NOT apply to stateful).
        /// </summary>
        public LoginType ApprovalMethod { get; set; }

        public DateTime ApprovalTime { get; set; }

        public Guid ApprovalUserId { get; set; }

        public string ApprovalUserName { get; set; }

        public DateTime BusinessDate { get; set; }

        public ButtonBehavior ButtonAction { get; set; }

        public string ButtonName { get; set; }

        public Guid Id { get; set; }

        public int LegacyApprovalUserId { get; set; }

        public int LegacyLoginUserId { get; set; }

        public Guid LocationId { get; set; }

        public Guid LoginUserId { get; set; }

        public string LoginUserName { get; set; }

        #endregion

        #region Constructors and Destructors

        public PermissionOverride()
        {
        }

        /// <summary>
        /// Both employees are required, and a null for either throws ArgumentNullException. The
        /// record gets a new Guid Id, and a null button name becomes empty. Display names and
        /// integer ids are taken from the two employees. The Guid user id properties are not
        /// assigned here.
        /// </summary>
        public PermissionOverride(Employee loggedInEmployee, Employee approvalEmployee, string buttonName, ButtonBehavior buttonAction, DateTime businessDate, Guid locationId, LoginType approvalMethod)
        {
            if (loggedInEmployee == null)
            {
                throw new ArgumentNullException(nameof(loggedInEmployee));
            }

            if (approvalEmployee == null)
            {
                throw new ArgumentNullException(nameof(approvalEmployee));
            }

            this.ApprovalMethod = approvalMethod;
            this.Id = Guid.NewGuid();
            this.ButtonAction = buttonAction;
            this.ButtonName = buttonName ?? string.Empty;
            this.BusinessDate = businessDate;
            this.ApprovalUserName = approvalEmployee.DisplayName;
            this.LegacyApprovalUserId = approvalEmployee.Id;
            // Local time, unlike the UTC timestamps the audit helpers write.
            this.ApprovalTime = DateTime.Now;
            this.LocationId = locationId;
            this.LoginUserName = loggedInEmployee.DisplayName;
            this.LegacyLoginUserId = loggedInEmployee.Id;
        }
        #endregion
    }
}
