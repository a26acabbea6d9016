namespace Syrator.Foundation
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    ///     Provides publication rules to be followed by Foundation before an event is routed to subscribers.
    /// </summary>
    public class EventTarget
    {
        /// <summary>
        /// Each constructor fills only its own rule, and the fields it does not touch stay at null,
        /// Guid.Empty or false. Consumers must treat a null set as "no rule".
        /// </summary>
        private readonly HashSet<Guid> _excludeSessionIds;
        private readonly Guid _groupId;
        private readonly HashSet<Guid> _includeSessionIds;
        private readonly bool _noGroupIdOnly;

        internal HashSet<Guid> ExcludeSessionIds
        {
            get { return _excludeSessionIds; }
        }

        internal HashSet<Guid> IncludeSessionIds
        {
            get { return _includeSessionIds; }
        }

        internal Guid GroupId
        {
            get { return _groupId; }
        }

        internal bool NoGroupIdOnly
        {
            get { return _noGroupIdOnly; }
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="EventTarget" /> class that will publish an event to subscribers
        ///     matching the specified group identifier.
        /// </summary>
        /// <param name="groupId">The group identifier to which to publish the event.</param>
        public EventTarget(Guid groupId)
        {
            _groupId = groupId;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="EventTarget" /> class that will publish an event to the members of a
        ///     session list.
        /// </summary>
        /// <param name="includeSessionIds">The identifiers of the session clients to which to publish the event.</param>
        public EventTarget(IEnumerable<Guid> includeSessionIds)
        {
            // The input is copied into a set, so duplicate ids collapse and later changes to the
            // caller's collection have no effect.
            _includeSessionIds = new HashSet<Guid>(includeSessionIds);
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="EventTarget" /> class that will publish an event to subscribers
        ///     matching the specified group identifier excluding the specified session identifier.
        /// </summary>
        /// <param name="groupId">The group identifier to which to publish the event.</param>
        /// <param name="excludeSessionId">The session identifier from which to omit publication of the event.</param>
        public EventTarget(Guid groupId, Guid excludeSessionId)
        {
            _groupId = groupId;
            _excludeSessionIds = new HashSet<Guid> { excludeSessionId };
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="EventTarget" /> class that will publish an event to subscribers
        ///     matching the specified group identifier excluding the specified session identifiers.
        /// </summary>
        /// <param name="groupId">The group identifier to which to publish the event.</param>
        /// <param name="excludeSessionIds">The session identifiers from which to omit publication of the event.</param>
        public EventTarget(Guid groupId, IEnumerable<Guid> excludeSessionIds)
        {
            _groupId = groupId;
            _excludeSessionIds = new HashSet<Guid>(excludeSessionIds);
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="EventTarget" /> class that will publish an event to subscribers with
        ///     no group identifier.
        /// </summary>
        /// <remarks>
        ///     If <c>true</c>, subscribers with a non-null group identifier will not be included in event publication.  This
        ///     rule is used in conjunction with the rules of other constructors.
        /// </remarks>
        /// <param name="noGroupIdOnly">if set to <c>true</c> [no group identifier only].</param>
        public EventTarget(bool noGroupIdOnly)
        {
            _noGroupIdOnly = noGroupIdOnly;
        }
    }
}
