/*
 * Describes why a changeset failed at one location: an error code, optional apply errors from the
 * apply step, and lists of validation errors and warnings. The short constructor starts both lists
 * empty. The list constructor stores the caller's list objects themselves and leaves ApplyErrors
 * null. The binary form writes the apply errors through the null-aware call, then the code and
 * location id, then each list as a count followed by its strings. Read rebuilds fresh lists from
 * those counts.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Pos.Settings.Changes.Apply;

namespace Pos.Settings.Changes
{
    [Serializable()]
    public class ChangesetLocationError : ISerialize
    {
        [SerializeNull]
        private ChangesetApplyErrors _applyErrors;
        private ChangesetLocationErrorCode _code;
        private Guid _locationId;
        private List<string> _validateErrors;
        private List<string> _validateWarnings;

        public ChangesetApplyErrors ApplyErrors
        {
            get
            {
                return _applyErrors;
            }
        }

        public ChangesetLocationErrorCode Code
        {
            get
            {
                return _code;
            }
        }

        public Guid LocationId
        {
            get
            {
                return _locationId;
            }
        }

        public List<string> ValidateErrors
        {
            get
            {
                return _validateErrors;
            }
        }

        public List<string> ValidateWarnings
        {
            get
            {
                return _validateWarnings;
            }
        }

        /// <summary>
        /// Leaves every field at its default, including both lists as null, until the binary Read
        /// fills them.
        /// </summary>
        public ChangesetLocationError()
        {
        }

        public ChangesetLocationError(Guid locationId, ChangesetLocationErrorCode code,
            Settings.Changes.Apply.ChangesetApplyErrors applyErrors = null)
        {
            _locationId = locationId;
            _code = code;
            _applyErrors = applyErrors;

            // Starts the lists empty rather than null so that Write can read their counts.
            _validateErrors = new List<string>();
            _validateWarnings = new List<string>();
        }

        /// <summary>
        /// No copy is taken, so later changes the caller makes to these lists show up in this
        /// error.
        /// </summary>
        public ChangesetLocationError(Guid locationId, ChangesetLocationErrorCode code, List<string> validateErrors, List<string> validateWarnings)
        {
            _locationId = locationId;
            _code = code;
            _validateErrors = validateErrors;
            _validateWarnings = validateWarnings;
        }

        #region ISerialize Members
        /// <summary>
        /// Populates an object from a binary stream.
        /// </summary>
        /// <param name="reader">The binary reader to use.</param>
        void ISerialize.Read(IReader reader)
        {
            _applyErrors = reader.ReadObjectNull<ChangesetApplyErrors>();
            _code = (ChangesetLocationErrorCode)reader.ReadInt32();
            _locationId = reader.ReadGuid();

            // Each list is count-prefixed. For example, two errors and no warnings are written as
            // 2, both strings, then 0. The count also sets the new list's capacity.
            var count = reader.ReadInt32();
            _validateErrors = new List<string>(count);
            for (var i = 0; i < count; i++)
            {
                var validateError = reader.ReadString();
                _validateErrors.Add(validateError);
            }

            var count2 = reader.ReadInt32();
            _validateWarnings = new List<string>(count2);
            for (var i = 0; i < count2; i++)
            {
                var validateWarning = reader.ReadString();
                _validateWarnings.Add(validateWarning);
            }
        }

        /// <summary>
        /// Converts an object to a binary stream.
        /// </summary>
        /// <param name="writer">The binary writer to use.</param>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObjectNull(_applyErrors);
            writer.WriteInt32((int)_code);
            writer.WriteGuid(_locationId);

            // Must match Read exactly: errors come before warnings, and each block starts with its
            // own count.
            writer.WriteInt32(_validateErrors.Count);
            foreach (var validateError in _validateErrors)
            {
                writer.WriteString(validateError);
            }

            writer.WriteInt32(_validateWarnings.Count);
            foreach (var validateWarning in _validateWarnings)
            {
                writer.WriteString(validateWarning);
            }
        }
        #endregion
    }
}
