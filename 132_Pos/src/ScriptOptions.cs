#region

using System;
using Syrator.Foundation;

#endregion

namespace Pos
{
    /// <summary>
    ///     Represents POS settings for scripts.
    /// </summary>
    /// <seealso cref="PosOptions.ScriptOptions">PosOptions.ScriptOptions</seealso>
    [Serializable]
    public class ScriptOptions : ISerialize, IXmlSerialize
    {
        #region Properties

        /// <summary>
        ///     Gets or sets the name of a script to execute when an order is closed.
        /// </summary>
        [SerializeNull]
        public string CloseOrderScript { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// A single nullable string; the null marker comes through in binary form, so a missing
        /// script stays null.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            CloseOrderScript = reader.ReadStringNull();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteStringNull(CloseOrderScript);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // When the element is missing, whatever script name is already held is kept.
            CloseOrderScript = reader.ReadString("CloseOrderScript", CloseOrderScript);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteString("CloseOrderScript", CloseOrderScript);
        }

        #endregion
    }
}
