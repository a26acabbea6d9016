namespace Syrator.Hardware.External.Interfaces
{
    /// <summary>
    /// Queues kitchen commands and runs them in order on a background thread.
    /// </summary>
    public interface ICommandProcessor
    {
        void Enqueue(global::Hardware.Kitchen.Interfaces.External.IExternalKitchenCommand command);
        void ProcessCommandQueue(object data);
        void Terminate();
    }
}
