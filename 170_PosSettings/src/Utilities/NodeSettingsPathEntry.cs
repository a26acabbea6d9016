/*
 * Immutable pair of an object reached during a settings walk and the property it was reached
 * through.
 */
namespace Pos.Settings.Utilities
{
   using System.Reflection;

   public class NodeSettingsPathEntry
   {
      private readonly PropertyInfo _propertyInfo;
      private readonly object _propertyValue;

      public PropertyInfo PropertyInfo
      {
         get { return _propertyInfo; }
      }

      public object PropertyValue
      {
         get { return _propertyValue; }
      }

      private NodeSettingsPathEntry(PropertyInfo propertyInfo, object propertyValue)
      {
         _propertyInfo = propertyInfo;
         _propertyValue = propertyValue;
      }

      /// <summary>
      /// Note that the argument order is the reverse of the constructor's. The visitor passes a
      /// null PropertyInfo for the root and for list elements.
      /// </summary>
      internal static NodeSettingsPathEntry Create(object propertyValue, PropertyInfo propertyInfo)
      {
         return new NodeSettingsPathEntry(propertyInfo, propertyValue);
      }
   }
}
