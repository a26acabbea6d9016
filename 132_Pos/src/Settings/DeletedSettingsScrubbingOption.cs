/*
 * Chooses which deleted settings scrubbing clears: all, layout only, or none.
 */
namespace Pos.Settings
{
  public enum DeletedSettingsScrubbingOption
  {
    All,
    LayoutOnly,
    None
  }
}
