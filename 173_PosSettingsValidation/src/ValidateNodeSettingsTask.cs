/*
 * Validates a tree of node settings by walking it with a visitor and running a type-specific
 * validator on each setting object. Execute clears earlier results, walks the tree with
 * ValidateSetting as the callback, then counts error-severity messages. Deleted keyed settings and
 * the listed location-independent entity types are passed over without validation.
 */
namespace Pos.Settings.Validation
{
    using Syrator.FeatureFlags.Abstractions;
    using Pos.Settings.Utilities;
    using Pos.Settings.Validation.Messages;
    using Pos.Settings.Validation.Validators;
    using Pos.Utilities;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class ValidateNodeSettingsTask
    {
        private readonly NodeSettings _nodeSettings;
        private INodeSettingsValidatorFactory _validatorFactory;
        private readonly IFeatureFlagServiceFactory _featureFlagServiceFactory;
        private readonly Guid _groupId;

        public int ErrorCount { get; private set; }
        public IEnumerable<ValidationMessage> ValidationMessages
        {
            get { return _validationMessages; }
        }
        /// <summary>
        /// Collects messages from every failing validator during one Execute, and is cleared at its
        /// start so repeated runs don't pile up results.
        /// </summary>
        private List<ValidationMessage> _validationMessages = new List<ValidationMessage>();

        // bypass validation for setting object that are defined outside a loc i.e. does not
        // have a fk to a loc such as EmployeeLocation
        private readonly List<string> _ignoredEntityNames = new List<string>()
        {
            "LaborGroupJob",
            "Employee",
            "EmployeeJob",
            "EmployeePermission",
            "Job",
            "Permission",
            "SecurityLevel",
            "SecurityLevelPermission",
            "EmployeeLocation"
        };

        public ValidateNodeSettingsTask(NodeSettings nodeSettings, INodeSettingsValidatorFactory validatorFactory, IFeatureFlagServiceFactory featureFlagFactory = null, Guid? groupId = null)
        {
            Guard.ArgumentNotNull(nodeSettings, "nodeSettings");
            Guard.ArgumentNotNull(validatorFactory, "validatorFactory");

            _featureFlagServiceFactory = featureFlagFactory;
            // A missing group id is stored as Guid.Empty.
            _groupId = groupId ?? Guid.Empty;

            _nodeSettings = nodeSettings;
            _validatorFactory = validatorFactory;
        }

        public void Execute()
        {
            _validationMessages.Clear();

            VisitNodeSettings();

            // Only Error severity counts, so 2 errors and 3 warnings give ErrorCount 2 while all 5
            // messages stay in ValidationMessages.
            this.ErrorCount = (from i in _validationMessages
                               where i.Severity == ValidationMessageSeverity.Error
                               select i).Count();
        }

        private VisitResult ValidateSetting(object setting, IEnumerable<NodeSettingsPathEntry> path)
        {
            KeyedSettingsObject keyedSetting = setting as KeyedSettingsObject;
            if (keyedSetting != null)
            {
                if (keyedSetting.IsDeleted)
                {
                    // Deleted keyed settings return Skip instead of Continue, and no validator is
                    // created for them.
                    return VisitResult.Skip; // no need to validate deleted setting 
                }
            }

            // The validator is picked by the setting's runtime type; a null result means that type
            // has no validator and the setting passes.
            var settingValidator = _validatorFactory.CreateValidator(setting.GetType());

            if (settingValidator != null)
            {
                // Matched by simple type name only, and checked only after a validator was found.
                if (_ignoredEntityNames.Contains(setting.GetType().Name))
                {
                    return VisitResult.Continue;
                }

                // Messages are copied only when Validate returns false, so messages from a passing
                // validator are dropped.
                if (!settingValidator.Validate(setting))
                {
                    _validationMessages.AddRange(settingValidator.Messages);
                }
            }

            return VisitResult.Continue;
        }

        private void VisitNodeSettings()
        {
            NodeSettingsVisitor visitor = new NodeSettingsVisitor();

            // The visitor calls ValidateSetting for each setting it reaches, passing the setting
            // and its path.
            visitor.VisitSettings(_nodeSettings, this.ValidateSetting);
        }
    }
}
