using System;
using Pos.Settings.Changes;
using Pos.Settings.Changes.Conversion;

namespace Pos.Settings.Translation.Changesets
{
    using ItemType = Pos.Settings.Changes.ItemType;

    /// <summary>
    /// Drops the target node at a path (such as "$/Panels/Font") from a changeset, with everything
    /// under it; the other model has no such node.
    /// </summary>
    internal class IgnoredNodeConversion : ChangesetConversion
    {
        #region Fields

        private readonly string _nodeName;
        private readonly string _parentName;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="IgnoredNodeConversion"/> class.
        /// </summary>
        /// <param name="nodePath">The path of the node, its root "$" first.</param>
        public IgnoredNodeConversion(string nodePath)
            : base(nodePath.Substring(0, nodePath.LastIndexOf('/', nodePath.LastIndexOf('/') - 1)))
        {
            // The node is removed from its parent target, which the converter reaches at the
            // parent's own parent path once its children are done.
            var components = nodePath.Split('/');
            _parentName = components[components.Length - 2];
            _nodeName = components[components.Length - 1];
        }

        #endregion

        #region Methods

        /// <summary>
        /// Executes the translation logic on the specified item within the specified context.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="context">The context.</param>
        public override void Execute(Changes.Item item, ChangesetConverterContext context)
        {
            if (item.Type == ItemType.Target && ((TargetItem)item).Name == _parentName)
            {
                var children = ((TargetItem)item).Children;
                children.RemoveAll(i => i.Type == ItemType.Target && ((TargetItem)i).Name == _nodeName);
            }
        }

        #endregion
    }
}
