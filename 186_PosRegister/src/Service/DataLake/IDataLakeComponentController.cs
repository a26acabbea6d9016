namespace Pos.Register.Service.DataLake
{
    /*
     * This interface exists in case we want more control to initialize and terminate the publisher
     * with a different logic than being attached to the Journaled State Service.
     */
    public interface IDataLakeComponentController
    {
        void Initialize();
        void Terminate();

        /// <summary>
        /// Prepares the outbox when the business day ends.
        /// </summary>
        void UpdateOutboxForEndOfDay();
    }
}
