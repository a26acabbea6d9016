/*
 * Checks every id-bearing property of a settings object by reflection. Properties come from
 * TypeInfoCache for the target's runtime type. Those marked IsId are read and passed to the
 * context: Guid and Guid? values go to ValidateGuid, and int and int? values go to
 * ValidateInt32Id. Any failure adds an IdNotFoundError for that property.
 */
using System;
using Pos.Settings.Validation.Messages;
using Pos.Settings.Typing;
using Pos.Utilities;

namespace Pos.Settings.Validation.Validators
{
    internal class GenericNodeSettingsValidator : NodeSettingsValidator
    {
        public GenericNodeSettingsValidator(ValidationContext validationContext) : base(validationContext) { }

        protected override void ValidateCore()
        {
            var properties = TypeInfoCache.Get(Target.GetType()).Properties;

            foreach (PropertyInfo propertyInfo in properties)
            {
                ValidateProperty(propertyInfo);
            }
        }

        private void ValidateIdProperty(PropertyInfo propertyInfo)
        {
            var systemPropertyInfo = propertyInfo.SystemProperty;

            // ValidateGuid throws for data types other than Content and Location, so a Guid id
            // property tagged with another DataType raises an exception instead of adding a
            // message.
            if (systemPropertyInfo.PropertyType == typeof(Guid))
            {
                var idRef = (Guid) systemPropertyInfo.GetValue(Target, null);

                if (!ValidationContext.ValidateGuid(propertyInfo.DataType, idRef))
                {
                    AddMessage(new IdNotFoundError(Target, 0, idRef, propertyInfo));
                }
            }
            else if (propertyInfo.SystemProperty.PropertyType == typeof(Guid?))
            {
                var idRef = (Guid?) systemPropertyInfo.GetValue(Target, null);

                // A null id means no reference and is accepted.
                if(!idRef.HasValue)
                {
                    return;
                }

                if (!ValidationContext.ValidateGuid(propertyInfo.DataType, idRef.Value))
                {
                    AddMessage(new IdNotFoundError(Target, 0, idRef, propertyInfo));
                }
            }
            else if (systemPropertyInfo.PropertyType == typeof(int))
            {
                // A plain int 0 is checked like any other id, so it passes only where the lookup
                // finds it or where the Discount rule for 0 applies.
                var idRef = (int) systemPropertyInfo.GetValue(Target, null);

                if (!ValidationContext.ValidateInt32Id(propertyInfo.DataType, idRef))
                {
                    AddMessage(new IdNotFoundError(Target, 0, idRef, propertyInfo));
                }
            }
            else if (propertyInfo.SystemProperty.PropertyType == typeof(int?))
            {
                var idRef = (int?) systemPropertyInfo.GetValue(Target, null);

                if(!idRef.HasValue)
                {
                    return;
                }

                if (!ValidationContext.ValidateInt32Id(propertyInfo.DataType, idRef.Value))
                {
                    AddMessage(new IdNotFoundError(Target, 0, idRef, propertyInfo));
                }
            }
        }

        private void ValidateProperty(PropertyInfo propertyInfo)
        {
            if (!propertyInfo.IsId)
            {
                return;
            }

            ValidateIdProperty(propertyInfo);
        }
    }
}
