/*
 * A node in a tree of admin rights. Each node names one right and owns its children, which are
 * stored in a collection keyed by right, so one parent cannot hold the same right twice.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Pos.Security.Admin
{
    public class AdminRightInfo
    {
        public IEnumerable<AdminRightInfo> ChildRights
        {
            get { return _childRights; }
        }

        public AdminRight Right { get; }

        private readonly AdminRightInfoCollection _childRights = new AdminRightInfoCollection();

        internal AdminRightInfo(AdminRight right)
        {
            Right = right;
        }

        /// <summary>
        /// Returns the new child so callers can add grandchildren beneath it. A right already
        /// present under this node makes the keyed collection throw.
        /// </summary>
        internal AdminRightInfo Add(AdminRight right)
        {
            var childRight = new AdminRightInfo(right);
            _childRights.Add(childRight);
            return childRight;
        }

        /// <summary>
        /// Adds leaf children only; unlike Add, it returns nothing, so nothing can be nested under
        /// these nodes here.
        /// </summary>
        internal void AddRange(IEnumerable<AdminRight> rights)
        {
            foreach (var right in rights)
            {
                var childRight = new AdminRightInfo(right);
                _childRights.Add(childRight);
            }
        }

        private class AdminRightInfoCollection : KeyedCollection<AdminRight, AdminRightInfo>
        {
            protected override AdminRight GetKeyForItem(AdminRightInfo item)
            {
                return item.Right;
            }
        }
    }
}
