using System.Runtime.InteropServices;
using System.Windows;
using Pos.Windows.Common;

namespace Pos.Windows.Ordering.Scripting
{
    /// <summary>
    /// Provides access to a customer object.
    /// </summary>
    [ComVisible(true)]
    public class ScriptableCustomer : ScriptableObject
    {
        #region --- Members / Properties ---

        internal Pos.Customer CurrentCustomer { get; set; }

        #endregion

        #region --- Constructors ---

        internal ScriptableCustomer(IScriptHost host) : base(host)
        {
        }

        #endregion

        #region --- Methods ---

        /// <summary>
        /// Returns the current customer's first name.
        /// </summary>
        public string FirstName()
        {
            string firstName = string.Empty;
            // A missing customer yields an empty string. Only the property read itself is wrapped
            // in ExceptionProtect.
            if (CurrentCustomer != null)
            {
                ExceptionProtect(() => firstName = CurrentCustomer.FirstName);
            }
            return firstName;
        }

        /// <summary>
        /// Returns the current customer's full name.
        /// </summary>
        public string FullName()
        {
            string fullName = string.Empty;
            if (CurrentCustomer != null)
            {
                // Same rule as FirstName: no customer gives an empty string, not an error.
                ExceptionProtect(() => fullName = CurrentCustomer.FullName);
            }
            return fullName;
        }

        /// <summary>
        /// Returns the current customer's last name.
        /// </summary>
        public string LastName()
        {
            string lastName = string.Empty;
            if (CurrentCustomer != null)
            {
                ExceptionProtect(() => lastName = CurrentCustomer.LastName);
            }
            return lastName;
        }
        #endregion
    }
}
