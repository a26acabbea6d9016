using System.Linq;
using Pos.Settings.Translation;
using Pos.Settings.Typing;
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators
{
	/// <summary>
	/// Provides validation for <see cref="Job"/>.
	/// </summary>
	internal class JobValidator : NodeSettingsValidator
	{
		private Job Job { get { return this.Target as Job; } }

		/// <summary>
		/// Initializes a new instance of the <see cref="JobValidator"/> class.
		/// </summary>
		/// <param name="validationContext">Context within which the <see cref="Job"/> is being validated.</param>
		public JobValidator(ValidationContext validationContext) : base(validationContext)
		{

		}

		/// <summary>
		/// Implements main validation logic for <see cref="Target"/> and tracks encountered <see cref="ValidationMessage"/> instances.
		/// </summary>
		protected override void ValidateCore()
		{
			// The job's own entry is included in the count, so more than one match means a real
			// duplicate. An empty alternate id is never counted.
			if (this.ValidationContext.NodeSettings.Jobs
				.Count(j => !j.IsDeleted && !string.IsNullOrEmpty(j.AlternateId) && j.AlternateId == this.Job.AlternateId) > 1)
			{
				AddSimpleValidationMessage(string.Format(ValidationMessages.JobDuplicateAlternateIds, Job.AlternateId), ValidationMessageSeverity.Error);
			}

			// Validate default screen exists
			if ((this.Job.DefaultScreenId != null) &&
				(this.Job.DefaultScreenId != 0) &&
				(this.ValidationContext.GetKeyedSettingsObject((s) => s.Screens, this.Job.DefaultScreenId.Value) == null))
			{
				AddIdNotFoundError(this.Job.DefaultScreenId, "DefaultScreenId", DataType.Screen);
			}

			// Validate default security level exists
			if ((this.Job.DefaultSecurityLevelId != null) &&
				(this.ValidationContext.GetKeyedSettingsObject((s) => s.SecurityLevels, this.Job.DefaultSecurityLevelId.Value) == null))
			{
				AddIdNotFoundError(this.Job.DefaultSecurityLevelId, "DefaultSecurityLevelId", DataType.SecurityLevel);
			}

			// Validate lane exists
			if ((this.Job.LaneId != null) &&
				(this.Job.LaneId != 0) &&
				(this.ValidationContext.GetKeyedSettingsObject((s) => s.Lanes, this.Job.LaneId.Value) == null))
			{
				AddIdNotFoundError(this.Job.LaneId, "LaneId", DataType.Lane);
			}
		}
	}
}
