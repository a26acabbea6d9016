/*
 * Creates an object from a type name given as a string.
 */
namespace Pos.Settings.Changes.Apply
{
  public interface IObjectCreator
  {
    object Create(string typeName);
  }
}
