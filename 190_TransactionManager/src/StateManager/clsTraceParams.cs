/*
 * A parameterType label paired with a list of TraceParams, each holding a string key and a string
 * value.
 */
using System.Collections.Generic;

namespace TransactionManager.StateManager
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
