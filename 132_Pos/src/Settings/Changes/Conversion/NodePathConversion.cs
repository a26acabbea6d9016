/*
 * Finds a slash-separated path of target nodes inside a changeset item tree and, when the old and
 * new paths have the same depth, renames the nodes along it. Execute walks the tree through the
 * two mutually recursive Evaluate overloads, which share one ProcessInfo. Its OldIndex says which
 * old component is matched at the current depth, and its OldItems collects every target whose name
 * matched a component. Non-target parents are descended into without using up a component, and
 * Delete items count as operations, not nodes.
 */
using System;
using System.Collections.Generic;

namespace Pos.Settings.Changes.Conversion
{
    public class NodePathConversion : ChangesetConversion
    {
        private readonly string[] _oldRelativePathComponents;
        private readonly string[] _newRelativePathComponents;

        /// <summary>
        /// Paths are split on '/' with no trimming, so "A/B" gives ["A", "B"], and a leading or
        /// doubled slash produces an empty component that only matches an empty name.
        /// </summary>
        public NodePathConversion(string rootPath, string oldRelativePath, string newRelativePath)
            : base(rootPath)
        {
            _oldRelativePathComponents = oldRelativePath.Split('/');
            _newRelativePathComponents = newRelativePath.Split('/');
        }

        /// <summary>
        /// Execute creates a new instance for each call, so OldIndex starts at component 0 and
        /// OldItems starts empty.
        /// </summary>
        private class ProcessInfo
        {
            internal int OldIndex { get; set; }

            internal List<OldItemInfo> OldItems { get; set; }

            internal ProcessInfo()
            {
                OldItems = new List<OldItemInfo>();
            }
        }

        private class OldItemInfo
        {
            private readonly EvaluateResult _evaluateResult;
            private readonly TargetItem _item;

            internal TargetItem Item
            {
                get
                {
                    return _item;
                }
            }

            internal EvaluateResult EvaluateResult
            {
                get
                {
                    return _evaluateResult;
                }
            }

            internal OldItemInfo(TargetItem item, EvaluateResult evaluateResult)
            {
                _item = item;
                _evaluateResult = evaluateResult;
            }
        }

        /// <summary>
        /// A target whose name differs from the current component is a NodeMismatch and is not
        /// recorded. A matching target either ends the path (NodeMatch) or has its children checked
        /// against the next component. It is recorded at the front of OldItems after its
        /// descendants, so for one matching chain "A/B" the list ends as [A, B], in path order.
        /// </summary>
        private EvaluateResult Evaluate(Item item, ProcessInfo processInfo)
        {
            if (item.Type == ItemType.Target)
            {
                var targetItem = item as TargetItem;
                if (targetItem.Name == _oldRelativePathComponents[processInfo.OldIndex])
                {
                    // The index is restored once this branch is done, so every sibling is
                    // compared against the same component.
                    processInfo.OldIndex++;
                    EvaluateResult evaluateResult;
                    if (processInfo.OldIndex < _oldRelativePathComponents.Length)
                    {
                        evaluateResult = Evaluate(targetItem.Children, processInfo);
                        // If a matched intermediate target's children hold no targets (they are
                        // empty or only Delete items), the path cannot continue, so that target
                        // counts as a mismatch.
                        if (evaluateResult == EvaluateResult.Operation)
                            evaluateResult = EvaluateResult.NodeMismatch;
                    }
                    else
                    {
                        evaluateResult = EvaluateResult.NodeMatch;
                    }
                    processInfo.OldIndex--;
                    processInfo.OldItems.Insert(0, new OldItemInfo(targetItem, evaluateResult));
                    return evaluateResult;
                }
                return EvaluateResult.NodeMismatch;
            }
            if (item.Type == ItemType.Delete)
            {
                return EvaluateResult.Operation;
            }
            // Any item that is neither Target nor Delete is cast to ParentItem, and its children
            // are compared against the same component.
            return Evaluate((item as ParentItem).Children, processInfo);
        }

        /// <summary>
        /// Folds sibling results: a match plus a mismatch gives NodeMatchWithMismatches, only
        /// matches give NodeMatch, and only mismatches give NodeMismatch. An empty list, or one
        /// with only Operation results, gives Operation.
        /// </summary>
        private EvaluateResult Evaluate(List<Item> items, ProcessInfo processInfo)
        {
            var hasMatch = false;
            var hasMismatch = false;
            foreach (var item in items)
            {
                var evaluateResult = Evaluate(item, processInfo);
                switch (evaluateResult)
                {
                    case EvaluateResult.NodeMatch:
                        hasMatch = true;
                        break;
                    case EvaluateResult.NodeMismatch:
                        hasMismatch = true;
                        break;
                }
            }
            if (hasMatch)
            {
                if (hasMismatch)
                    return EvaluateResult.NodeMatchWithMismatches;
                return EvaluateResult.NodeMatch;
            }
            if (hasMismatch)
                return EvaluateResult.NodeMismatch;
            return EvaluateResult.Operation;
        }

        /// <summary>
        /// Executes conversion by modifying given item.
        /// </summary>
        public override void Execute(Item item, ChangesetConverterContext context)
        {
            var processInfo = new ProcessInfo();
            // Renaming happens only when the root result is NodeMatch. It then sets OldItems[i] to
            // new component i; for example, old "A/B" to new "A/C" leaves A and renames B to C.
            var evaluateResult = Evaluate(item, processInfo);
            if (evaluateResult == EvaluateResult.NodeMatchWithMismatches)
            {
                var index = 0;
                while (processInfo.OldItems[index].EvaluateResult != EvaluateResult.NodeMatchWithMismatches)
                    index++;
                throw new NotImplementedException();
            }
            else if (evaluateResult != EvaluateResult.NodeMismatch && evaluateResult != EvaluateResult.Operation)
            {
                // Item matched
                if (_oldRelativePathComponents.Length > _newRelativePathComponents.Length)
                {
                    // Can not resolve path
                    throw new NotImplementedException();
                }
                if (_newRelativePathComponents.Length > _oldRelativePathComponents.Length)
                {
                    // Need to add to item collection
                    throw new NotImplementedException();
                }
                // Rename old items to new path names
                for (var i = 0; i < _oldRelativePathComponents.Length; i++)
                    processInfo.OldItems[i].Item.Name = _newRelativePathComponents[i];
            }
        }

        private enum EvaluateResult
        {
            NodeMatch,
            NodeMatchWithMismatches,
            NodeMismatch,
            Operation
        }
    }
}
