namespace Syrator.Foundation
{
    using System;

    /// <summary>
    ///     Specifies that a method can throw an exception for which a service contract must define a surrogate in
    ///     case the type is not available to clients of the service.
    /// </summary>
    /// <remarks>
    ///     Exceptions thrown by a service that are not defined in a surrogate assembly are serialized into xml and pushed to
    ///     clients
    ///     generically as instances of <see cref="SurrogateException"/>.
    /// </remarks>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class ExceptionAttribute : Attribute
    {
        /// <summary>
        /// Can be applied several times to one method, once for each exception type the method may
        /// throw.
        /// </summary>
        private readonly Type _type;

        /// <summary>
        ///     Gets the type of exception that the method can throw.
        /// </summary>
        /// <value>
        ///     The type of exception.
        /// </value>
        public Type Type
        {
            get { return _type; }
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ExceptionAttribute" /> class.
        /// </summary>
        /// <param name="type">
        ///     The type of exception that the method can throw.
        /// </param>
        public ExceptionAttribute(Type type)
        {
            _type = type;
        }
    }
}
