/*
 * Stores an employee's login data in the location settings for the given login type, and reports
 * whether anything was stored.
 */
using Pos.Settings;
using System;

namespace Pos.State
{
    public static class SettingsHelper
    {
        public static bool SetEmployeeLogin(int employeeId, Data.LoginType type, byte[] data, byte[] salt, ILocationSettings settings)
        {
            var employee = settings.Employees.GetById(employeeId);

            switch (type)
            {
                case Data.LoginType.Card:
                    employee.CardNumber = data;
                    return true;
                // Fingerprint data is not kept on the employee, so this returns false and changes
                // nothing.
                case Data.LoginType.Fingerprint:
                    return false;
                case Data.LoginType.Pin:
                    // Only PIN logins store the salt; card logins ignore it.
                    employee.Pin = data;
                    employee.PinSalt = salt;
                    return true;
                default:
                    throw new NotSupportedException();
            }
        }
    }
}
