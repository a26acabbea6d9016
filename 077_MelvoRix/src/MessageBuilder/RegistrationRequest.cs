/*
 * Data holder pairing a HostRequest with a Length string; it has no behaviour.
 */
using SelnoRo;
using Newtonsoft.Json;
using static ServiceProvider.HostApiManager.HostApiBase;
using UtilityManager;

namespace MelvoRix.MessageBuilder
{
    public class RegistrationRequest
    { public HostRequest HostRequest { get; set; }
        public string Length{ get; set; }
    }
    
}
