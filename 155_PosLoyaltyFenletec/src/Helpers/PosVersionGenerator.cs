using System.Reflection;
using Pos.Loyalty.Fenletec.Interfaces;

namespace Pos.Loyalty.Fenletec.Helpers
{
    /// <summary>
    /// The version of the running POS program (the entry assembly, else this plug-in).
    /// </summary>
    public class PosVersionGenerator : IPosVersionGenerator
    {
        public string GetPosVersion()
        {
            return (Assembly.GetEntryAssembly() ?? GetType().Assembly).GetName().Version.ToString();
        }
    }
}
