// Stand-in for the AssemblyWrapper library's wrapper over System.Reflection.Assembly, which the
// register (179) registers as its IAssembly; no registry serves it. Hands on to the framework.
using System.Reflection;

namespace AssemblyWrapper
{
    public class AssemblyWrapper : IAssembly
    {
        public Assembly GetEntryAssembly()
        {
            return Assembly.GetEntryAssembly();
        }
    }
}
