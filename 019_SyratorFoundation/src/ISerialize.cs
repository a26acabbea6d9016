namespace Syrator.Foundation
{
    /// <summary>
    /// Defines an interface for serializable objects.
    /// </summary>
    public interface ISerialize
    {
        /// <summary>
        /// Used to read from the specified <see cref="IReader"/>.
        /// </summary>
        void Read(IReader reader);
        
        /// <summary>
        /// Used to write using the specified <see cref="IWriter"/>
        /// </summary>
        void Write(IWriter writer);
    }
}
