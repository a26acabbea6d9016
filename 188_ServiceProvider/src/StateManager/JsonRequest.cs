/*
 * Data classes forming a three-level tree for JSON: JsonRequest lists M17 entries, each M17 lists
 * M20 entries, and each M20 lists M21 key/value string pairs.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
namespace ServiceProvider.StateManager
{
    public class JsonRequest
    {

        public List<M17> m17 { get; set; }
    }

    public class M21
    {
        public string key { get; set; }
        public string value { get; set; }
    }

    public class M20
    {
        public List<M21> m21 { get; set; }
        public string m23 { get; set; }
        public string m24 { get; set; }
    }

    public class M17
    {
        public string m18 { get; set; }
        public string m19 { get; set; }
        public List<M20> m20 { get; set; }
    }

}
