using Pos.Client;
using System.Windows;

namespace Pos.Windows.Interfaces
{
    /// <summary>
    /// Initialization that runs after the first attempt to connect, whether it succeeded or not.
    /// </summary>
    public interface INeedInitializationAfterConnectionAttempted
    {
        /// <summary>
        /// Performs service initialization.
        /// </summary>
        /// <returns>True if initialization succeeds; otherwise, it is false.</returns>
        bool Initialize();
    }
}
