using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Pos.Groups.Security
{
    public class RightInfo
    {
        /// <summary>
        /// Keyed by Right, so adding the same Right twice under one parent throws.
        /// </summary>
        private class RightInfoCollection : KeyedCollection<Right, RightInfo>
        {
            protected override Right GetKeyForItem(RightInfo item)
            {
                return item.Right;
            }
        }

        /// <summary>
        /// Returns the new child so callers can add grandchildren to it.
        /// </summary>
        internal RightInfo Add(Right right)
        {
            RightInfo info = new RightInfo(right);
            _childRights.Add(info);
            return info;
        }

        /// <summary>
        /// Stops with an exception at the first duplicate Right; children added before it stay in
        /// the list.
        /// </summary>
        internal void AddRange(IEnumerable<Right> rights)
        {
            foreach (Right right in rights)
            {
                RightInfo info = new RightInfo(right);
                _childRights.Add(info);
            }
        }

        /// <summary>
        /// This is the right that we are describing.
        /// </summary>
        private readonly Right _right;

        /// <summary>
        /// Cache the child rights into an ordered list.
        /// </summary>
        private readonly RightInfoCollection _childRights = new RightInfoCollection();

        /// <summary>
        /// Only the package can create a right.
        /// </summary>
        /// <param name="right"></param>
        internal RightInfo(Right right)
        {
            _right = right;
        }

        public IEnumerable<RightInfo> ChildRights
        {
            get { return _childRights; }
        }

        public Right Right
        {
            get { return _right; }
        }
    }
}
