/*
 * Nested types: JsonRequest holds a list of M17. Each M17 has the strings m18 and m19 and a list
 * of M20. Each M20 holds a list of key/value M21 pairs plus the strings m23 and m24.
 */
using System.Collections.Generic;

namespace TransactionManager.StateManager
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
