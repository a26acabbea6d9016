using ServiceProvider.HostApiManager;
#region Comment
//Sample Request
//{
//"HostDeRegistrationRequest": {
//"Length": "9383",
//"HostRequest": {
//"messageType": "0100",
//"formFactorId": "TS1",
//"payload": "STX313244'50323838303830303031353836353230323031363131301B4E6653494E316C3136........" + ETX""
// }
// }
//}
#endregion comment
namespace MelvoRix.MessageBuilder
{
    /// <summary>
    /// Same shape as HostTransRequest: a host request plus the length the terminal sends.
    /// </summary>
    public class HostDeRegistrationRequest
    {
        public HostApiBase.HostRequest HostRequest { get; set; }
        public string Length { get; set; }
    }
}
