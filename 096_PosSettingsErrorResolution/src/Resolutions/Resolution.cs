/*
 * Holds the candidate attempts for fixing one validation message, tried in list order. It also
 * holds the set of source ids the fix covers, which revalidation uses to decide whether this
 * message still fails.
 */
using System.Collections.Generic;

using Pos.Settings.Validation.Messages;

namespace Pos.Settings.ErrorResolution.Resolutions
{
    internal class Resolution
    {
        private readonly string _rootSourceId;
        private readonly ValidationMessage _validationMessage;
        /// <summary>
        /// Both collections start empty and are filled by callers through the returned references,
        /// since no method here adds to them.
        /// </summary>
        private readonly List<ResolutionAttempt> _attempts = new List<ResolutionAttempt>();
        private readonly HashSet<string> _sourceIds = new HashSet<string>();

        internal List<ResolutionAttempt> Attempts
        {
            get { return _attempts; }
        }

        internal string RootSourceId
        {
            get { return _rootSourceId; }
        }

        internal HashSet<string> SourceIds
        {
            get { return _sourceIds; }
        }

        internal ValidationMessage ValidationMessage
        {
            get { return _validationMessage; }
        }

        internal Resolution(string rootSourceId,
                            ValidationMessage validationMessage)
        {
            _rootSourceId = rootSourceId;
            _validationMessage = validationMessage;
        }
    }
}
