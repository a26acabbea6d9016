using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Syrator.Foundation;
using Pos.Settings.Interfaces;

namespace Pos.Settings
{
    #region SettingsObject Class

    /// <summary>
    /// Represents a base class of all settings that are serialized and deserialized.
    /// </summary>
    /// <CodeBehind Path="Settings/_CodeBehind/SettingsObject.cs"/>
    [DataContract]
    public abstract class SettingsObject : ISerialize
    {
        /// <summary>
        /// Gets or sets the set property behavior. Used to notify when properties are changed.
        /// Also, if set, can use to prevent changing of properties.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SerializeIgnore]
        public ISetPropertyBehavior SetPropertyBehavior { get; set; }

        /// <summary>
        /// Sets a property value.
        /// </summary>
        /// <typeparam name="T">The type of the property.</typeparam>
        /// <param name="field">The property backing field represented as a reference.</param>
        /// <param name="newValue">The new property value.</param>
        /// <param name="propertyName">The property name.</param>
        protected void SetProperty<T>(ref T field, T newValue, [CallerMemberName] string propertyName = null)
        {
            // The old value is captured before assignment so the behavior receives both old and
            // new values.
            var oldValue = field;
            // The field is written before the behavior is told, and the notification fires even
            // when the new value equals the old one.
            field = newValue;
            // Without a behavior attached, setting a property only stores the value.
            SetPropertyBehavior?.SetProperty(this, oldValue, field, propertyName);
        }

        /// <inheritdoc />
        void ISerialize.Read(IReader reader)
        {
            // The explicit interface members route to the protected virtual methods, so subclasses
            // override Read and Write and must call base first.
            this.Read(reader);
        }

        /// <inheritdoc />
        void ISerialize.Write(IWriter writer)
        {
            this.Write(writer);
        }

        /// <summary>
        /// Allows for deserialization of the object from a byte reader.
        /// </summary>
        /// <param name="reader">An instance of IReader.</param>
        protected virtual void Read(IReader reader)
        {
        }

        /// <summary>
        /// Allows for serialization of the object to a byte writer.
        /// </summary>
        /// <param name="writer">An instance of IWriter.</param>
        protected virtual void Write(IWriter writer)
        {
        }
    }

    #endregion
}
