/*
 * Carries ten string flags, one per fleet prompt such as odometer, vehicle, job, driver, employee,
 * department, customer data and user ID.
 */
namespace Syrator.Hardware.PaymentDevice.BraraVo;

public class FleetPromptsFlag
{
    public string OdometerFlag { get; set; }
    public string VehicleNumberFlag { get; set; }
    public string JobNumberFlag { get; set; }
    public string DriverIDNumberFlag { get; set; }
    public string EmployeeIDNumberFlag { get; set; }
    public string JobIDFlag { get; set; }
    public string DeptNumberFlag { get; set; }
    public string CustomerDataFlag { get; set; }
    public string UserIDFlag { get; set; }
    public string VehicleIDNumberFlag { get; set; }
}
