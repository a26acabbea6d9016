/*
 * Clears deleted or layout settings from location settings; ScrubSettings takes a
 * DeletedSettingsScrubbingOption and a flag for clearing layout.
 */
namespace Pos.Settings
{
  public interface ILocationSettingsScrubber
  {
    void ClearDeletedSettings(ILocationSettings settings);

    void ClearDeletedLayoutSettings(ILocationSettings settings);

    void ClearLayoutSettings(ILocationSettings settings);

    void ScrubSettings(ILocationSettings settings, DeletedSettingsScrubbingOption deletedSettingsScrubbingOption, bool clearLayoutSettings);
  }
}
