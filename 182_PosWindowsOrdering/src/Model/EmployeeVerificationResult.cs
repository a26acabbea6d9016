using Pos.InStoreClientService.Data;
using Employee = Pos.Employee;
using LoginType = Pos.State.Data.LoginType;

namespace Pos.Windows.Ordering.Model
{
    public class EmployeeVerificationResult
    {
        public Employee Employee { get; set; }
        /// <summary>
        /// The status defaults to Failed until verification sets it.
        /// </summary>
        public LoginStatus LoginStatus { get; set; } = LoginStatus.Failed;
        public LoginType LoginType { get; set; }
        public byte[] Credentials { get; set; }
    }
}
