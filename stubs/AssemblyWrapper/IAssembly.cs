// Stand-in for the AssemblyWrapper library's assembly wrapper interface, which the register's
// logging options builder (179) resolves relative log paths through; no registry serves it.
using System.Reflection;

namespace AssemblyWrapper
{
    public interface IAssembly
    {
        Assembly GetEntryAssembly();
    }
}
