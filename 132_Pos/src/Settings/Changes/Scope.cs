/*
 * Byte-sized settings scope: Location 0, Group 1, Global 2, so the default is Location.
 */
namespace Pos.Settings.Changes
{
  public enum Scope : byte
  {
    Location = 0,
    Group = 1,
    Global = 2
  }
}
