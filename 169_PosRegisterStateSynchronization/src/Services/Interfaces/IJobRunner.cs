/*
 * Declares the single InvokeAction entry point that IJobProducerConsumer's job type must provide.
 */
namespace Pos.Register.StateSynchronization.Services.Interfaces
{
    public interface IJobRunner
    {
        void InvokeAction();
    }
}
