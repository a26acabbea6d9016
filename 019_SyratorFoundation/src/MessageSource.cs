namespace Syrator.Foundation
{
    using System;

    /// <summary>
    ///     Provides access to the <see cref="IMessageSource" /> implemented by the currently executing client proxy object.
    /// </summary>
    /// <remarks>
    ///     The current property is static and handled as a <see cref="ThreadStaticAttribute"/>.  
    ///     This is necessary because client proxy objects are scoped to the
    ///     duration of a method call to be thread-safe.  Foundation clients should not need to use this class directly.
    /// </remarks>
    public static class MessageSource
    {
        /// <summary>
        /// Each thread sees its own value, so a proxy set on one thread is null on any other
        /// thread, including thread-pool continuations.
        /// </summary>
        [ThreadStatic]
        private static IMessageSource _current;

        /// <summary>
        ///     Gets or sets client proxy object as the current message source.
        /// </summary>
        /// <value>
        ///     The message source instance.
        /// </value>
        public static IMessageSource Current
        {
            get { return _current; }
            set
            {
                _current = value;
            }
        }
    }
}
