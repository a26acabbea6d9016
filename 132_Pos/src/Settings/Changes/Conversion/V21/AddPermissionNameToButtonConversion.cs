/*
 * Adds a PermissionName property to button actions under a panel item, copying the name of the
 * settings permission whose Id matches each action's PermissionId. Execute reloads the per-thread
 * settings and changeset from the supplied delegates for every item, and returns early when either
 * is null. AddPermissionNameToButton then reads the permissions dictionary from those settings and
 * walks the button actions.
 */
namespace Pos.Settings.Changes.Conversion.V21
{
    using System;
    using Syrator.Foundation;
    using System.Linq;

    /// <summary>
    /// Updates Buttons in settings to include a property name field called permissionName
    /// </summary>
    public class AddPermissionNameToButtonConversion : ChangesetConversion
    {
        /// <summary>
        /// The delegates are called on every Execute, so each item sees the values the owning
        /// converter has stored for the running thread.
        /// </summary>
        private readonly Func<Changeset> _getChangeset;
        private readonly Func<ILocationSettings> _getSettings;
        /// <summary>
        /// With ThreadStatic, each thread has its own copy of these statics, and each copy starts
        /// out null.
        /// </summary>
        [System.ThreadStatic]
        private static Changeset _changeset;
        [System.ThreadStatic]
        private static ILocationSettings _settings;


        public AddPermissionNameToButtonConversion(string path, Func<ILocationSettings> getSettings, Func<Changeset> getChangeset)
            : base(path)
        {
            _getSettings = getSettings;
            _getChangeset = getChangeset;
        }

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            _settings = _getSettings();
            _changeset = _getChangeset();
            if (_settings == null)
            {
                return;
            }

            if (_changeset == null)
            {
                return;
            }

            AddPermissionNameToButton(item);
        }

        private void AddPermissionNameToButton(Item item)
        {
            // Delete items are left unchanged.
            if (item.Type == ItemType.Delete)
            {
                return;
            }

            // Items that are not PropertiedItem have no property list to extend, so they are
            // skipped.
            if (!(item is PropertiedItem))
            {
                return;
            }

            var permissions = _settings.Permissions;

            if (item is ParentItem parentItem)
            {
                var children = parentItem.Children;

                if (children != null && children.Count > 0)
                {
                    // Only the first child is read, cast to TargetItem, and its children are the
                    // button actions. Example: a PermissionId of "7" parses to 7, and the
                    // permission whose Id is 7 supplies the name.
                    foreach (var child in (children[0] as TargetItem).Children)
                    {
                        var buttonAction = child as PropertiedItem;
                        if (buttonAction != null)
                        {
                            var permissionIdStr = buttonAction.Properties.FirstOrDefault(x => x.Name == "PermissionId")?.Value;

                            if (int.TryParse(permissionIdStr, out int controlPermissionId))
                            {
                                // When no permission has the Id, FirstOrDefault on the dictionary
                                // returns a default pair, so Value is null and nothing is added.
                                var permission = permissions.FirstOrDefault(permissionsKV => permissionsKV.Value.Id == controlPermissionId).Value;

                                var permissionNameStr = buttonAction.Properties.FirstOrDefault(prop => prop.Name == "PermissionName")?.Value;

                                // A non-empty PermissionName is kept, so a second run adds
                                // nothing. An empty one stays in the list, and a new
                                // PermissionName is added beside it.
                                if (permission != null && string.IsNullOrEmpty(permissionNameStr))
                                {
                                    buttonAction.Properties.Add(new Property("PermissionName", permission.Name));
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
