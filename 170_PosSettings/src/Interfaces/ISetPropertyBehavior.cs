using System.Linq;

namespace Pos.Settings.Interfaces
{
    /// <summary>
    /// Indicates that an object can take over setting properties on objects that derive from `SettingsBase`.
    /// <seealso cref="SettingsBase"/>
    /// </summary>
    public interface ISetPropertyBehavior
    {
        /// <summary>
        /// Sets the properties according to the desired behavior.
        /// </summary>
        /// <param name="owner">The object whose property is being changed.</param>
        /// <param name="oldValue">The known current value.</param>
        /// <param name="newValue">The new value to set.</param>
        /// <param name="propertyName">The <see cref="System.Reflection.PropertyInfo.Name"/> the provided values are associated to.</param>
        void SetProperty<T>(object owner, T oldValue, T newValue, string propertyName);
    }
}
