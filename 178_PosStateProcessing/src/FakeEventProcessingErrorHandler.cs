/*
 * Supplies one shared error handler that ignores every processing error it is given.
 */
namespace Pos.State.Processing
{
    internal class FakeEventProcessingErrorHandler : IEventProcessingErrorHandler
    {
        /// <summary>
        /// The private constructor keeps Instance as the only object.
        /// </summary>
        private FakeEventProcessingErrorHandler() { }

        public void OnEventProcessingError(EventProcessingErrorArgs args) { }

        public static FakeEventProcessingErrorHandler Instance { get; } = new FakeEventProcessingErrorHandler();
    }
}
