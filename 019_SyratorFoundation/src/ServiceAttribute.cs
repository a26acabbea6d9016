namespace Syrator.Foundation
{
    using System;

    /// <summary>
    ///     Specifies that an interface is a service contract and optionally sets its default namespace, shared directory, event
    ///     scope rule and request timeout rule.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public class ServiceAttribute : Attribute
    {
        private readonly EventScope _defaultEventScope;
        private readonly int _defaultRequestTimeout;
        private readonly string _sharedDirectory;
        private readonly string _sharedNamespace;

        /// <summary>
        ///     Gets the default scope in which to route events that are unattributed.  Default value is
        ///     <see cref="EventScope.All" />.
        /// </summary>
        /// <value>
        ///     The default scope of the event.
        /// </value>
        public EventScope DefaultEventScope
        {
            get { return _defaultEventScope; }
        }

        /// <summary>
        ///     Gets the default timeout in msecs for requests that are unattributed.  Default value is 60000 msecs (1 minute).
        ///     Zero indicates no timeout expected.
        /// </summary>
        /// <value>
        ///     The default request timeout.
        /// </value>
        public int DefaultRequestTimeout
        {
            get { return _defaultRequestTimeout; }
        }

        /// <summary>
        ///     Gets the directory containing clients stubs to which the interface should be distributed.  The path is relative to
        ///     the Foundation session's shared directory.  If <c>null</c> the interface is not distributed.
        /// </summary>
        /// <value>
        ///     The shared directory.
        /// </value>
        public string SharedDirectory
        {
            get { return _sharedDirectory; }
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ServiceAttribute" /> class.
        /// </summary>
        /// <param name="sharedNamespace">
        ///     The default namespace to use if the interface is distributed.  Default value is the same as the interface's
        ///     namespace.
        /// </param>
        /// <param name="sharedDirectory">
        ///     The directory containing clients stubs to which the interface should be distributed.  The path is
        ///     relative to the Foundation session's shared directory.  If <c>null</c> or unspecified the interface is not
        ///     distributed.
        /// </param>
        /// <param name="defaultEventScope">
        ///     The default scope in which to route events declared by the interface.  Default value is <see cref="EventScope.All"/>.
        /// </param>
        /// <param name="defaultRequestTimeout">
        ///     The default timeout in msecs for requests made by the interface. Default value is 60000 msecs (1 minute).  Zero
        ///     indicates no timeout expected.
        /// </param>
        public ServiceAttribute(string sharedNamespace = null, string sharedDirectory = null, EventScope defaultEventScope = EventScope.All, int defaultRequestTimeout = Defines.DefaultRequestTimeout)
            : this(defaultEventScope, defaultRequestTimeout, sharedNamespace, sharedDirectory)
        {
        }

        /// <summary>
        /// The public constructor reorders its arguments into this one. The shared namespace and
        /// directory default to null, and a null directory means the interface is not distributed.
        /// </summary>
        private ServiceAttribute(EventScope defaultEventScope, int defaultRequestTimeout, string sharedNamespace = null, string sharedDirectory = null)
        {
            _defaultEventScope = defaultEventScope;
            _defaultRequestTimeout = defaultRequestTimeout;
            _sharedNamespace = sharedNamespace;
            _sharedDirectory = sharedDirectory;
        }
    }
}
