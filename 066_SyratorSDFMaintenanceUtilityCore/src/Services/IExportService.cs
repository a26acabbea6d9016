/*
 * Contract for writing a location's data for a business date using a key file.
 */
using System;

namespace Syrator.SDFMaintenanceUtility.Core.Services
{
    public interface IExportService
    {
        void ExportString(Guid locationId,DateTime businessDate, string data, string keyFile);
    }
}
