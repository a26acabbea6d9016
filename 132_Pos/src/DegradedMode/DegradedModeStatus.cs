/*
 * Carries a single degraded-mode flag, which it writes to and reads from the binary format as one
 * boolean.
 */
using System;
using Syrator.Foundation;

namespace Pos.DegradedMode
{
    [Serializable]
    public class DegradedModeStatus : ISerialize
    {
        #region Properties

        public bool IsDegradedMode { get; set; }

        #endregion

        #region Construction

        /// <summary>
        /// The parameterless form leaves the flag false until Read or the setter changes it.
        /// </summary>
        public DegradedModeStatus() { }

        public DegradedModeStatus(bool isDegradedMode) { IsDegradedMode = isDegradedMode; }

        #endregion

        #region Methods

        #region ISerialize Members

        public void Read(IReader reader)
        {
            IsDegradedMode = reader.ReadBoolean();
        }

        public void Write(IWriter writer)
        {
            writer.WriteBoolean(IsDegradedMode);
        }

        #endregion

        #endregion
    }
}
