namespace Syrator.Foundation
{
    using System;

    /// <summary>
    ///     Optionally specifies that an assembly contains surrogates for the exception and structure types of the service
    ///     contract.
    /// </summary>
    /// <remarks>
    ///     When isolated exception and structure types are defined in the service contract assembly, they are immutable with
    ///     respect to clients of the service.
    ///     When one or more of these two type sets is defined in a surrogate assembly, the service contract assembly can be
    ///     modified.
    ///     Clients need to reference the surrogate assembly if it's not implicitly distributed with the service contract,
    ///     i.e.
    ///     the assembly should be copied to the shared directory so that it is distributed to clients at session startup.  A
    ///     surrogate
    ///     assembly does not redefine events or request and reply data.
    /// </remarks>
    [AttributeUsage(AttributeTargets.Class)]
    public class SurrogateAttribute : Attribute
    {
        /// <summary>
        /// Both values are set only by the constructor, and no member of this class reads them
        /// back.
        /// </summary>
        private readonly string _sharedDirectory;
        private readonly string _sharedNamespace;

        /// <summary>
        ///     Initializes a new instance of the <see cref="SurrogateAttribute" /> class.
        /// </summary>
        /// <param name="sharedNamespace">The default namespace to use if exception and structure types are distributed.</param>
        /// <param name="sharedDirectory">
        ///     The directory containing clients stubs to which the exception and structure types should be
        ///     distributed.  The path is relative to the Foundation session's shared directory.
        /// </param>
        public SurrogateAttribute(string sharedNamespace, string sharedDirectory)
        {
            _sharedNamespace = sharedNamespace;
            _sharedDirectory = sharedDirectory;
        }
    }
}
