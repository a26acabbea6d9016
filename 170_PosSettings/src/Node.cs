/*
 * A Guid-keyed tree node: ParentId links it upward, Nodes downward, and a missing parent marks a
 * root.
 */
using System;
using System.Collections.Generic;

namespace Pos.Settings
{
    public class Node
    {
        public Guid Id { get; set; }
        public bool IsRoot => !ParentId.HasValue;
        public List<Node> Nodes { get; set; }
        public Guid? ParentId { get; set; }

        /// <summary>
        /// Leaves Nodes null, unlike the other constructor.
        /// </summary>
        public Node()
        {
        }

        public Node(Guid id, Guid? parentId)
        {
            Id = id;
            ParentId = parentId;
            Nodes = new List<Node>();
        }
    }
}
