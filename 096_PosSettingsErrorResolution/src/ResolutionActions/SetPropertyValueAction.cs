using System.Reflection;

namespace Pos.Settings.ErrorResolution.ResolutionActions
{
    internal class SetPropertyValueAction : ResolutionAction
    {
        private readonly object _instance;
        private readonly object _newValue;
        private readonly object _oldValue;
        private readonly PropertyInfo _property;

        internal SetPropertyValueAction(object instance, PropertyInfo property, object newValue)
        {
            _instance = instance;
            _property = property;
            _newValue = newValue;
            // The old value is read at construction, so Revert restores the value as it stood
            // then. The null index arguments mean a non-indexed property.
            _oldValue = property.GetValue(instance, null);
        }

        internal override void Execute()
        {
            _property.SetValue(_instance, _newValue, null);
        }

        internal override void Revert()
        {
            _property.SetValue(_instance, _oldValue, null);
        }
    }
}
