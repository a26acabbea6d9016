/*
 * String key/value pairs listed under a parameterType label; the pair shape matches M21 in
 * JsonRequest.cs.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ServiceProvider.StateManager
{
    public class TraceParams
    {
        public string key { get; set; }
        public string value { get; set; }
    }

    public class clsTraceParams
    {
        public string parameterType { get; set; }
        public List<TraceParams> parameters { get; set; }
    }

}
