using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.Groups
{
    /// <summary>
    /// One node in the location group tree. Only the id, name, children and locations are
    /// serialized; Parent is not.
    /// </summary>
    [Serializable]
    public class LocationGroupHierarchyNode : ISerialize
    {
        [SerializeIgnore]
        public List<LocationGroupHierarchyNode> Children
        {
            get { return _children; }
        }

        public int LocationGroupId { get; set; }

        [SerializeIgnore]
        public Dictionary<Guid, string> Locations
        {
            get { return _locations; }
        }

        public string LocationGroupName { get; set; }

        [SerializeIgnore]
        public LocationGroupHierarchyNode Parent { get; set; }

        [SerializeIgnore]
        public LocationGroupHierarchyNode Root
        {
            // Walks Parent links to the top node. That is this node itself when Parent is null.
            get { return GetStartPoint(true); }
        }

        private List<LocationGroupHierarchyNode> _children = new List<LocationGroupHierarchyNode>();
        private Dictionary<Guid, string> _locations = new Dictionary<Guid, string>();

        #region Constructors

        public LocationGroupHierarchyNode()
        {
        }

        public LocationGroupHierarchyNode(int locationGroupId, string locationGroupName, LocationGroupHierarchyNode parent)
        {
            LocationGroupId = locationGroupId;
            LocationGroupName = locationGroupName;
            Parent = parent;
        }

        #endregion //Constructors

        #region Methods

        public LocationGroupHierarchyNode AddChildNode(int locationGroupId, string locationGroupName)
        {
            // The child gets this node as its Parent, which Root and GetStartPoint rely on.
            var child = new LocationGroupHierarchyNode(locationGroupId, locationGroupName, this);
            AddChildNode(child);
            return child;
        }

        /// <summary>
        /// Does not set child.Parent, so a child added this way keeps whatever parent it already
        /// has.
        /// </summary>
        public LocationGroupHierarchyNode AddChildNode(LocationGroupHierarchyNode child)
        {
            _children.Add(child);
            return child;
        }

        public void AddLocationToNode(Guid locationId, string locationName)
        {
            // Dictionary.Add throws on a duplicate location id.
            _locations.Add(locationId, locationName);
        }

        public LocationGroupHierarchyNode AddNodeToHierarchy(int parentId, int id, string name)
        {
            // Searches from the top of the tree, so any node can be used to insert anywhere.
            var parentNode = Root.FindNodeById(parentId) ?? Root;        // if we don't find it, just hang it off the top

            return parentNode.AddChildNode(id, name);
        }

        /// <summary>
        /// The root is named "Root" and has no parent. The default id of 0 is also treated as
        /// root-level by ValidateHierarchyModification.
        /// </summary>
        public static LocationGroupHierarchyNode CreateRootNode(int id = 0)
        {
            return new LocationGroupHierarchyNode(id, "Root", null);
        }

        public LocationGroupHierarchyNode FindNodeById(int id, bool startAtRoot = false)
        {
            var startPoint = GetStartPoint(startAtRoot);

            return startPoint.FindNodeByIdInternal(id);
        }

        /// <summary>
        /// Depth-first, pre-order search. The first match wins if ids repeat.
        /// </summary>
        private LocationGroupHierarchyNode FindNodeByIdInternal(int id)
        {
            if (LocationGroupId == id)      // found the node we are looking for, bye!
            {
                return this;
            }

            foreach (var child in _children)
            {
                var res = child.FindNodeById(id);

                if (res != null)
                {
                    return res;
                }
            }

            return null;
        }

        private LocationGroupHierarchyNode GetStartPoint(bool startAtRoot)
        {
            if (!startAtRoot)
            {
                return this;
            }

            var current = this;

            while (current.Parent != null)
            {
                current = current.Parent;
            }

            //once here, you are at the top of the hierarchy
            return current;
        }

        /// <summary>
        /// Returns false when a move would create a cycle. Example: with 1 as the parent of 2 and 2
        /// the parent of 3, setting 3 as the parent of 1 finds 3 under 1 and is rejected.
        /// </summary>
        public static bool ValidateHierarchyModification(LocationGroupHierarchyNode root, int? parentId, int id)
        {
            // test which modifications to the Location Group hierarchy we are attempting to make

            if (!parentId.HasValue || parentId.Value == 0)
            {
                // adding a node at the root level, that has no side effect
                return true;
            }

            // Only an existing node can create a cycle, so new nodes pass.
            var existingNode    = root.FindNodeById(id, true);   // start at the root, see if the node exists (we are editing)

            if (id == 0 || existingNode == null)
            {
                // adding a new node, or adding a root node.  no side-effect
                return true;
            }

            if (parentId == id)
            {
                // we can't set a node as its own parent
                return false;
            }

            // The search covers only the subtree of the node being moved.
            var potentialConflict = existingNode.FindNodeById(parentId.Value);         // look for hierarchies on the node we are trying to attach to, to see if they contain the parent id.  
            if (potentialConflict != null)
            {
                // conflict adding node, proposed new parent is already under the child hierarchy
                return false;
            }
            return true;
        }
        #endregion //Methods


        #region ISerialize implementation
        /// <summary>
        /// Parent links are not restored here, so after loading each child's Root is the child
        /// itself until its parents are reassigned.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            // children
            int childCount = reader.ReadInt32();

            _children = new List<LocationGroupHierarchyNode>(childCount);

            for (int i = 0; i < childCount; ++i)
            {
                var node = reader.ReadObject<LocationGroupHierarchyNode>();
                _children.Add(node);
            }

            // locations
            int locationCount = reader.ReadInt32();

            // Duplicate location ids in the stream make Dictionary.Add throw.
            _locations = new Dictionary<Guid, string>(locationCount);
            
            for (int i = 0; i < locationCount; ++i)
            {
                Guid locationId = reader.ReadGuid();
                string locationName = reader.ReadString();

                _locations.Add(locationId, locationName);
            }

            // The id and name come after the children and locations, mirroring Write.
            LocationGroupId = reader.ReadInt32();

            LocationGroupName = reader.ReadString();
        }
        
        void ISerialize.Write(IWriter writer)
        {
            // children
            writer.WriteInt32(_children.Count);

            foreach (var child in _children)
            {
                writer.WriteObject(child);
            }

            // locations
            writer.WriteInt32(_locations.Count);

            foreach (KeyValuePair<Guid, string> entry in _locations)
            {
                var id = entry.Key;
                writer.WriteGuid(id);
                var name = entry.Value;
                writer.WriteString(name);
            }

            writer.WriteInt32(LocationGroupId);

            writer.WriteString(LocationGroupName);
        }
        #endregion
    }
}
