/*
 * Request shape pairing a HostRequest with a Length string, holding data only and no behavior.
 */
using ServiceProvider.HostApiManager;
using UtilityManager;
using ServiceProvider;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using static ServiceProvider.HostApiManager.HostApiBase;
using log4net;
using System.Xml.Schema;

namespace MelvoRix.MessageBuilder
{
    public class GetAutoDownloadDetailsForBeltetraRequest
    {
        public HostRequest HostRequest { get; set; }
        public string Length { get; set; }
    }
}
