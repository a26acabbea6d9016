using System;
using System.ComponentModel.DataAnnotations;

namespace Syrator.SDFMaintenanceUtility.Core.Models
{
    //Only needed to read the LocationId.
    public class DatabaseInfo
    {
        /// <summary>
        /// EF Core needs a key to map the table, so LocationId serves as it.
        /// </summary>
        [Key]
        public Guid LocationId { get; set; }
    }
}
