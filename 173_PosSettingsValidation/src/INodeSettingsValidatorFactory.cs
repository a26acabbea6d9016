/*
 * Creates a node settings validator for a given settings type.
 */
using System;

namespace Pos.Settings.Validation
{
    public interface INodeSettingsValidatorFactory
    {
        INodeSettingsValidator CreateValidator(Type type);
    }
}
