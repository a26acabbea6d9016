/*
 * Status of a location's settings, numbered 1 to 4, so zero is no member.
 */
using Syrator.Foundation;
using Pos.Clients;
using System.Xml.Serialization;

namespace Pos.Settings
{
  public enum LocationSettingsStatus : byte
  {
    Pending = 1,
    Active = 2,
    Inactive = 3,
		Working = 4
  }
}
