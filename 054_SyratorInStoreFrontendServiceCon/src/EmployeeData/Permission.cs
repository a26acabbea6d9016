namespace Syrator.InStoreFrontendService.Contracts.EmployeeData
{
    using System;

    /// <summary>
    /// A permission as the service sends it (mapped to Pos.Permission).
    /// </summary>
    public class Permission
    {
        public bool Active { get; set; }

        public int Id { get; set; }

        public bool IsDeleted { get; set; }

        public DateTime LastUpdated { get; set; }

        public string Name { get; set; }
    }
}
