using Pos.InStoreClientServiceProxy;
 using System.Windows;

 namespace Pos.Windows.Interfaces
{
    /// <summary>
    /// Defines the interface that must be implemented by services that need to perform 
    /// initialization soon after application startup.
    /// </summary>    
    public interface INeedInitialization
    {

        /// <summary>
        /// Performs service initialization.
        /// </summary>
        /// <returns>True if initialization succeeds; otherwise, it is false.</returns>

        bool Initialize();

        /// <summary>
        /// Performs service initialization, given that the client is connected to the server.
        /// </summary>
        /// <param name="connection">The server connection.</param>
        /// <returns>True if initialization succeeds; otherwise, it is false.</returns>

        bool Initialize(PosServiceClientConnection connection);
    }
}
