/*
 * Internal conversion step with the same settings-and-XML signature, returning a bool.
 */
namespace Pos.Settings.Conversion
{
  internal interface ISettingsConverter
  {
    bool Execute(ILocationSettings settings, string xml);
  }
}
