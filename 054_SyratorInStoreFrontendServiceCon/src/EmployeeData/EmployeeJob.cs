/*
 * Links one employee to a job id with a decimal pay rate and a security level id.
 */
namespace Syrator.InStoreFrontendService.Contracts.EmployeeData
{
    public class EmployeeJob
    {
        public int Id { get; set; }

        public int JobId { get; set; }

        public decimal PayRate { get; set; }

        public int SecurityLevelId { get; set; }
    }
}
