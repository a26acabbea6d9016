namespace Pos.Register.Data.Schema
{
    /// <summary>
    /// Abstracts the underlying schema of the persistence storage for the registers.
    /// </summary>
    public interface IRegisterSchemaManager
    {
        IRegisterKeyValueSchemaManager KeyValueSchemaManager { get; }
        /// <summary>
        /// Also declared on IKeyValueSchemaManager, which KeyValueSchemaManager inherits through
        /// IRegisterKeyValueSchemaManager.
        /// </summary>
        bool DeleteDbOnTerminate { get; set; }
        void Initialize();
        void Terminate();
    }
}
