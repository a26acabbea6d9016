namespace Syrator.InStoreFrontendService.Contracts.EmployeeData
{
    using System;

    /// <summary>
    /// An employee's login data of the given type (the employee is named by the path).
    /// </summary>
    public class SetLogin
    {
        public DateTime? ConsentDate { get; set; }

        public byte[] Data { get; set; }

        public LoginType LoginType { get; set; }

        public DateTimeOffset Timestamp { get; set; }
    }
}
