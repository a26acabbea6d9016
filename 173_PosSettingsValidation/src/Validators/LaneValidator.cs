/*
 * Checks a lane's optional default destination id against the context's Destinations and reports
 * an id-not-found error when the lookup returns null; an unset id passes.
 */
using Pos.Settings.Typing;
using Pos.Settings.Validation.Messages;

namespace Pos.Settings.Validation.Validators
{
  internal class LaneValidator : NodeSettingsValidator
  {
    private Lane Lane
    {
      get
      {
        return Target as Lane;
      }
    }

    public LaneValidator(ValidationContext validationContext)
      : base(validationContext)
    {
    }

    protected override void ValidateCore()
    {
      if (Lane.DefaultDestinationId.HasValue)
      {
        // The lookup is keyed by the id value within the Destinations collection.
        if (ValidationContext.GetKeyedSettingsObject<Destination>(i => i.Destinations, Lane.DefaultDestinationId.Value, false) == null)
        {
          AddIdNotFoundError(Lane.DefaultDestinationId, nameof(Lane.DefaultDestinationId), DataType.Destination, null);
        }
      }
    }
  }
}
