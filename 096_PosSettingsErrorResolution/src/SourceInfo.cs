/*
 * Describes where a validation message points inside node settings: the path to it and its target.
 * The target is either a single settings object or a list of keyed settings objects, never both,
 * and IsTargetCollection tells which one is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Pos.Settings.Utilities;

namespace Pos.Settings.ErrorResolution
{
    internal class SourceInfo
    {
        private readonly List<NodeSettingsPathEntry> _path;
        private readonly IList<KeyedSettingsObject> _targetAsCollection;
        private readonly SettingsObject _targetAsItem;

        internal bool IsTargetCollection
        {
            get { return _targetAsCollection != null; }
        }

        internal List<NodeSettingsPathEntry> Path
        {
            get { return _path; }
        }

        internal IList<KeyedSettingsObject> TargetAsCollection
        {
            get { return _targetAsCollection; }
        }

        internal SettingsObject TargetAsItem
        {
            get { return _targetAsItem; }
        }

        internal SourceInfo(object targetObject, List<NodeSettingsPathEntry> path)
        {
            _path = path;

            // A settings object is kept as the item. Any other IList is copied into a new list
            // with every element cast to KeyedSettingsObject, so an element of another type throws
            // InvalidCastException here. Null or anything else is rejected with
            // NotSupportedException.
            if (targetObject is SettingsObject)
            { _targetAsItem = targetObject as SettingsObject; }
            else if (targetObject is IList)
            { _targetAsCollection = (targetObject as IList).Cast<KeyedSettingsObject>().ToList(); }
            else
            { throw new NotSupportedException(); }
        }
    }
}
