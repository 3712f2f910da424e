/*
 * Event argument classes for tree node collections: one asks handlers whether a pending node
 * removal may go ahead, one signals an empty collection and carries no data, and two report nodes
 * moved or string sources dropped onto a target node.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace TelveLix.TreeControl
{
    public class CollectionPendingNodeRemovalEventArgs : EventArgs
    {
        public CollectionPendingNodeRemovalEventArgs(Node source, bool confirmDefault)
        {
            Source = source;
            // The flag starts at the caller's default, and its public setter lets any handler
            // overwrite it.
            ConfirmRemove = confirmDefault;
        }

        public Node Source { get; private set; }
        public Boolean ConfirmRemove { get; set; }
    }
    public class CollectionEmptyEventArgs : EventArgs
    {
        public CollectionEmptyEventArgs()
        { }
    }
    public class CollectionNodesMovedEventArgs : EventArgs
    {
        public CollectionNodesMovedEventArgs(List<Node> nodesMoved, Node target)
        {
            NodesMoved = nodesMoved;
            Target     = target;
        }

        /// <summary>
        /// Holds the caller's list reference as given, so later changes to that list stay visible
        /// here.
        /// </summary>
        public List<Node> NodesMoved { get; private set; }
        public Node       Target     { get; private set; }
    }
    public class CollectionNodesDroppedEventArgs : EventArgs
    {
        public CollectionNodesDroppedEventArgs(StringCollection sources, Node target, bool topHalf)
        {
            Sources   = sources;
            Target    = target;
            TopHalf   = topHalf;
        }

        public StringCollection Sources { get; private set; }
        public Node             Target  { get; private set; }
        public bool             TopHalf { get; private set; }
    }
}
