/*
 * Converts location settings using an XML string and returns a bool.
 */
namespace Pos.Settings.Conversion
{
  public interface ISettingsConversionManager
  {
    bool Convert(ILocationSettings settings, string xml);
  }
}
