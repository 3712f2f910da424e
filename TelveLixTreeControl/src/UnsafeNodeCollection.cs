/*
 * Holds the top-level nodes of a tree of folders and images and carries out the edits on it:
 * adding a node relative to the active node, removing nodes with their subtrees, moving groups of
 * nodes, and tracking multiselection, the active node and the hovered node. Each change is
 * reported through the NodeCollection held in Safe, which must be assigned before any add, remove,
 * move or selection call. Traversals go through VisitDFS, a preorder walk that stops as soon as a
 * visitor returns false. BuildList and SortList first renumber DFSNumber with BuildIndexPositions,
 * so range selection and sorting use the current layout.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TelveLix.TreeControl
{
    public class UnsafeNodeCollection : ObservableCollection<Node>
    {
        /// <summary>
        /// Nodes that are currently multiselected. _setSelection, UnsetSelection, ClearSelection
        /// and RemoveNode keep it in step with each node's MyIsMultiSelected flag.
        /// </summary>
        private HashSet<Node> SelectedNodeSet;
        /// <summary>
        /// Set while RemoveSelectedNodes or RemoveAllNodes runs, so that RemoveNode skips its
        /// per-node selection event. The bulk method raises a single event at the end instead.
        /// </summary>
        private bool m_ignoreNotifyFlag;
        /// <summary>
        /// Null means no explicit active node; the ActiveNode getter then falls back to the topmost
        /// ancestor of Root.
        /// </summary>
        private Node m_activeNode;
        private Node m_hoveredNode;

        /// <summary>
        /// AddToTop starts true, so the one-argument AddNode inserts above the active node unless
        /// changed. Safe is not set here and must be assigned before use.
        /// </summary>
        public UnsafeNodeCollection(Node root)
        {
            Root = root;
            m_activeNode = null;
            AddToTop = true;
            SelectedNodeSet = new HashSet<Node>();
            m_ignoreNotifyFlag = false;
        }

        public NodeCollection Safe { get; set; }

        /// <summary>
        /// Each top-level node is walked together with its descendants, and a, b and c are passed
        /// unchanged to every visitor call. Returns false at the first visitor that returns false,
        /// which unwinds every level of recursion. Returns true once the whole tree has been
        /// visited, and also for an empty collection.
        /// </summary>
        public bool VisitDFS(NodeCollection.VisitationDelegate visitor,
            object a, object b, object c)
        {
            foreach (Node node in this)
                if (!VisitDFSNode(node, visitor, a, b, c))
                    return false;
            return true;
        }

        private bool VisitDFSNode(Node node,
            NodeCollection.VisitationDelegate visitor, object a, object b, object c)
        {
            // The node is visited before its children, giving preorder. The children are walked
            // through their own collection's VisitDFS, so a false result travels back up through
            // every level.
            if (!visitor(node, a, b, c))
                return false;

            // Traverse the children
            return node.Children.VisitDFS(visitor, a, b, c);
        }

        #region EventHandlers

        /// <summary>
        /// Each handler forwards an event from a node or a child collection to Safe unchanged.
        /// AddNode subscribes them on every node it inserts.
        /// </summary>
        private void HandleCheckedNodeChanged(object sender, CheckedNodeChangedEventArgs e)
        {
            Safe.OnCheckedNodeChanged(e);
        }

        private void HandleActiveNodeChanged(object sender, ActiveNodeChangedEventArgs e)
        {
            Safe.OnActiveNodeChanged(e);
        }

        private void HandleMultiselectedNodeChanged(object sender, MultiselectedNodeChangedEventArgs e)
        {
            Safe.OnMultiselectedNodeChanged(e);
        }

        private void HandleCollectionNodeAdded(object sender, CollectionNodeAddedEventArgs e)
        {
            Safe.OnCollectionNodeAdded(e);
        }

        private void HandleCollectionNodeRemoved(object sender, CollectionNodeRemovedEventArgs e)
        {
            Safe.OnCollectionNodeRemoved(e);
        }

        private void HandleCollectionPendingNodeRemoval(object sender, CollectionPendingNodeRemovalEventArgs e)
        {
            Safe.OnCollectionPendingNodeRemoval(e);
        }

        private void HandleCollectionNodesMoved(object sender, CollectionNodesMovedEventArgs e)
        {
            Safe.OnCollectionNodesMoved(e);
        }

        private void OnTreeSelectionChanged(TreeSelectionChangedEventArgs e)
        {
            Safe.OnTreeSelectionChanged(e);
        }

        private void HandleCollectionNodeException(object sender, CollectionNodeExceptionThrownEventArgs e)
        {
            Safe.OnCollectionNodeException(e);
        }

        #endregion

        public Node Root { get; private set; }

        private bool MarkSelectedNodesForRemovalVisitor(Node n, object a, object b, object c)
        {
            // Only multiselected nodes are flagged. Returning true keeps the walk going over the
            // whole tree.
            if (n.MyIsMultiSelected)
                n.MarkedForRemoval = true;
            return true;
        }

        private bool MarkAllNodesForRemovalVisitor(Node n, object a, object b, object c)
        {
            n.MarkedForRemoval = true;
            return true;
        }

        /// <summary>
        /// Each selected node gets a pending-removal event with ConfirmRemove starting as true, and
        /// a handler may clear it to keep that node. RemoveMarkedNodes then deletes the flagged
        /// nodes together with their subtrees. One selection-changed event follows.
        /// </summary>
        public void RemoveSelectedNodes()
        {
            m_ignoreNotifyFlag = true;

            // Send an event to confirm removal of each node
            foreach (Node node in SelectedNodeSet)
            {
                var e = new CollectionPendingNodeRemovalEventArgs(node, true);
                Safe.OnCollectionPendingNodeRemoval(e);
                // The handler's answer overwrites the flag, so a veto also clears any earlier mark
                // on that node.
                node.MarkedForRemoval = e.ConfirmRemove;
            }

            // Do the actual removal
            RemoveMarkedNodes(this);

            // Update the tree selection
            OnTreeSelectionChanged(new TreeSelectionChangedEventArgs(this));

            m_ignoreNotifyFlag = false;
        }

        /// <summary>
        /// Every node is marked through a full DFS and then removed, with one selection event at
        /// the end. No pending-removal event is raised here, so handlers get no chance to veto.
        /// </summary>
        public void RemoveAllNodes()
        {
            m_ignoreNotifyFlag = true;

            VisitDFS(new NodeCollection.VisitationDelegate(MarkAllNodesForRemovalVisitor), null, null, null);
            RemoveMarkedNodes(this);
            OnTreeSelectionChanged(new TreeSelectionChangedEventArgs(this));

            m_ignoreNotifyFlag = false;
        }

        /// <summary>
        /// Each node's children are cleaned first by recursion, so a marked node under an unmarked
        /// parent is removed too. After each removal the scan restarts from index 0, because the
        /// removal shifts the indices of the remaining nodes. The outer loop ends only after a full
        /// pass with no removal. Example: [A*, B, C*] removes A and restarts, then sees [B, C*] and
        /// removes C, then finds nothing and stops.
        /// </summary>
        private void RemoveMarkedNodes(UnsafeNodeCollection collection)
        {
            for (bool restartLoop = false; !restartLoop;)
            {
                restartLoop = true;
                for (int i = 0; i < collection.Count; i++)
                {
                    Node n = collection[i];
                    if (n.Children.Count > 0)
                    {
                        RemoveMarkedNodes(n.Children.Unsafe);
                    }

                    if (n.MarkedForRemoval)
                    {
                        RemoveNode(n);
                        restartLoop = false;
                        break;
                    }
                }
            }
        }

        #region BuildListSection

        /// <summary>
        /// a is the result list, and b and c are the bounds with p.DFSNumber &lt;= q.DFSNumber.
        /// Nodes inside the inclusive range are added. Because preorder visits numbers in
        /// increasing order, returning false once past q ends the walk early. Example: with p=3 and
        /// q=5, nodes 3, 4 and 5 are added and node 6 stops the walk.
        /// </summary>
        private bool BuildListVisitor(Node n, object a, object b, object c)
        {
            List<Node> result = a as List<Node>;
            Node p = b as Node;
            Node q = c as Node;

            if ((n.DFSNumber >= p.DFSNumber) && (n.DFSNumber <= q.DFSNumber))
            {
                result.Add(n);
            }

            if (n.DFSNumber > q.DFSNumber)
            {
                return false;
            }

            return true;
        }

        /*
         * This function returns a list of nodes whose DFSNumbers lie between
         * the given pair. The resulting list is ordered by DFSNumber. The
         * pair can be in either order.
         *
         * "it shall always return a valid list"
         */

        public List<Node> BuildList(Node p, Node q)
        {
            // Numbers are refreshed first so they match the tree as it stands now. The swap then
            // puts the smaller number in p.
            BuildIndexPositions();
            if (p.DFSNumber > q.DFSNumber)
            {
                Node temp = p;
                p = q;
                q = temp;
            }

            List<Node> list = new List<Node>();
            VisitDFS(BuildListVisitor, list, p, q);
            return list;
        }

        // "builds" the indexed location for the given collection
        // and pass it along to BuildIndexPositionsSub()

        public void BuildIndexPositions()
        {
            // Numbering starts at 0 and runs across the top-level nodes in order. The counter is
            // passed by ref, so it carries on across subtrees without repeating.
            int index = 0;
            foreach (Node node in Items)
            {
                BuildIndexPositionsSub(node, ref index);
            }
        }

        private void BuildIndexPositionsSub(Node node, ref int idx)
        {
            // The node takes the current number before its children do. Example: top-level A with
            // children B and C, then top-level D, gives A=0, B=1, C=2, D=3.
            node.DFSNumber = idx;
            idx = idx + 1;

            foreach (Node node2 in node.Children)
            {
                BuildIndexPositionsSub(node2, ref idx);
            }
        }

        #endregion

        /*
         * This function returns the sibling node (of the given node) that
         * comes immediately before it.
         *
         * "null" if there is none"
         */

        public Node PreviousSiblingNode(Node node)
        {
            if (node == null)
                throw new ArgumentNullException("node");

            Node parent = node.Parent;
            // A node without a parent has no sibling list here, so null is returned.
            if (parent == null)
                return null;

            int idx = parent.Children.Unsafe.IndexOf(node);
            // The first child has no sibling before it.
            if (idx == 0)
                return null;

            return parent.Children.Unsafe[idx - 1];
        }

        /* "null if there is none" */

        public Node NextSiblingNode(Node node)
        {
            if (node == null)
                throw new ArgumentNullException("node");

            Node parent = node.Parent;
            if (parent == null)
                return null;

            int idx = parent.Children.Unsafe.IndexOf(node);
            // The last child has no sibling after it.
            if (idx == parent.Children.Unsafe.Count - 1)
                return null;

            return parent.Children.Unsafe[idx + 1];
        }

        /* "null if there is none"
         * The children of a COLLAPSED folder are skipped when skipCollapsed is set.
         */

        public Node PreviousDFSNode(Node node, bool skipCollapsed = true)
        {
            // Finds the node shown just above the given one. A previous sibling is returned as is
            // when it has no children or, with skipCollapsed, is a collapsed folder. Otherwise its
            // last child is returned, looking one level down. With no previous sibling the parent
            // is returned, and null for a parentless node.
            if (node == null)
                throw new ArgumentNullException("node");

            Node parent;
            Node sibling = PreviousSiblingNode(node);
            if (sibling != null)
            {
                if (sibling.Children.Unsafe.Count == 0
                    || (skipCollapsed && sibling.IsFolder && !sibling.IsExpanded))
                {
                    return sibling;
                }
                return sibling.Children.Unsafe[sibling.Children.Unsafe.Count - 1];
            }

            parent = node.Parent;
            if (parent == null)
                return null;

            return parent;
        }

        /* "null if there is none"
         * The children of a COLLAPSED folder are skipped when skipCollapsed is set;
         * then the next sibling (or the next sibling of the parent) is taken.
         */

        public Node NextDFSNode(Node node, bool skipCollapsed = true)
        {
            // Finds the node shown just below the given one. The first child is chosen unless
            // skipCollapsed hides a collapsed folder's children. Otherwise the next sibling is
            // chosen, then the parent's next sibling, looking up one level only. Returns null when
            // none of these exists.
            if (node == null)
                throw new ArgumentNullException("node");

            // 1) Check the children
            if (node.Children.Unsafe.Count > 0)
            {
                if (!skipCollapsed || !node.IsFolder || node.IsExpanded)
                {
                    return node.Children.Unsafe[0];
                }
            }

            // 2) Check the siblings
            Node next = NextSiblingNode(node);
            if (next != null)
                return next;

            // 3) Check the ancestors
            Node parent = node.Parent;
            if (parent == null)
                return null;
            return NextSiblingNode(parent);
        }

        public Node ActiveNode
        {
            get
            {
                // With no explicit active node, the getter walks up from Root to its topmost
                // ancestor and returns that, so a non-null Root never yields null.
                if (m_activeNode == null)
                {
                    Node top = Root;
                    while (top.Parent != null)
                        top = top.Parent;
                    return top;
                }
                return m_activeNode;
            }
            set
            {
                // The previous node's flag is cleared first. Then the new node, or the topmost
                // ancestor when null is given, is stored and flagged, so this setter leaves only
                // the stored node marked active.
                if (m_activeNode != null)
                    m_activeNode.MyIsActive = false;
                if (value != null)
                {
                    m_activeNode = value;
                }
                else
                {
                    Node top = Root;
                    while (top.Parent != null)
                        top = top.Parent;
                    m_activeNode = top;
                }
                m_activeNode.MyIsActive = true;
            }
        }

        public Node HoveredNode
        {
            get
            {
                // Same fallback as ActiveNode: with nothing hovered, the topmost ancestor of Root
                // is returned.
                if (m_hoveredNode == null)
                {
                    Node top = Root;
                    while (top.Parent != null)
                        top = top.Parent;
                    return top;
                }
                return m_hoveredNode;
            }
            set
            {
                // Same pattern as the ActiveNode setter, using MyIsHovered.
                if (m_hoveredNode != null)
                    m_hoveredNode.MyIsHovered = false;
                if (value != null)
                {
                    m_hoveredNode = value;
                }
                else
                {
                    Node top = Root;
                    while (top.Parent != null)
                        top = top.Parent;
                    m_hoveredNode = top;
                }
                m_hoveredNode.MyIsHovered = true;
            }
        }

        public bool AddToTop { get; set; }

        public bool AddNode(Node newNode)
        {
            return AddNode(newNode, AddToTop);
        }

        /// <summary>
        /// Placement depends on the active node and on the kinds of both nodes. topHalf inserts
        /// before the reference position, and false appends at the end of the relevant child list.
        /// Returns false when an image is added while Root is active and Root has no children, or
        /// when Safe's added event throws. Otherwise the new node becomes active and the method
        /// returns true.
        /// </summary>
        public bool AddNode(Node newNode, bool topHalf)
        {
            Node activeNode = ActiveNode;
            if (activeNode == null)
                throw new ArgumentNullException();

            Node oldFolderNode = null;
            if (newNode.IsFolder)
            {
                if (activeNode != Root)
                {
                    oldFolderNode = activeNode;
                    // Walks up from the active node to its nearest folder, itself included. A new
                    // folder added while an image is active therefore goes beside that image's
                    // folder.
                    while (!oldFolderNode.IsFolder)
                        oldFolderNode = oldFolderNode.Parent;

                    // The active node is reset to Root, but the new folder is still placed
                    // relative to oldFolderNode below.
                    ActiveNode = Root;
                    activeNode = ActiveNode;
                }
            }
            else if (activeNode.IsFolder && activeNode == Root)
            {
                // the Root node cannot have images as children
                if (Root.Children.Count > 0)
                {
                    // Root cannot hold images directly, so Root's first child becomes the
                    // reference node. The branches below then place the image inside it if it is a
                    // folder, or next to it if it is an image.
                    activeNode = Root.Children.Unsafe[0];
                    ActiveNode = activeNode;
                }
                else
                {
                    // there is no folder below the root to hold the image
                    return false;
                }
            }


            // insert before the ActiveNode:
            if (!activeNode.IsFolder)
            {
                // An image has no children of its own, so the new node becomes its sibling. With
                // topHalf it takes the image's index, pushing the image down one place; otherwise
                // it goes to the end of the parent's list. A parentless image gets no insertion,
                // and Parent becomes null.
                Node parentNode = activeNode.Parent;
                if (parentNode != null)
                {
                    if (topHalf)
                    {
                        int index = parentNode.Children.Unsafe.IndexOf(activeNode);
                        parentNode.Children.Unsafe.Insert(index, newNode);
                    }
                    else
                    {
                        parentNode.Children.Unsafe.Add(newNode);
                    }
                }
                newNode.Parent = parentNode;
            }
            else if (newNode.IsFolder && oldFolderNode != null)
            {
                // The new folder goes directly before oldFolderNode among its siblings, or at the
                // end of that sibling list.
                if (topHalf)
                {
                    int index = oldFolderNode.Parent.Children.Unsafe.IndexOf(oldFolderNode);
                    oldFolderNode.Parent.Children.Unsafe.Insert(index, newNode);
                }
                else
                {
                    oldFolderNode.Parent.Children.Unsafe.Add(newNode);
                }
                newNode.Parent = oldFolderNode.Parent;
            }
            else
            {
                // The new node becomes a child of the active folder, placed first with topHalf and
                // last otherwise.
                if (topHalf)
                {
                    activeNode.Children.Unsafe.Insert(0, newNode);
                }
                else
                {
                    activeNode.Children.Unsafe.Add(newNode);
                }
                newNode.Parent = activeNode;
            }

            // These subscriptions route events from the new node and its child collection to Safe.
            // Only the inserted node is subscribed; nodes already inside its subtree are not
            // visited here.
            newNode.CheckedNodeChanged += HandleCheckedNodeChanged;
            newNode.ActiveNodeChanged += HandleActiveNodeChanged;
            newNode.MultiselectedNodeChanged += HandleMultiselectedNodeChanged;

            newNode.Children.CollectionNodeAdded += HandleCollectionNodeAdded;
            newNode.Children.CollectionNodeRemoved += HandleCollectionNodeRemoved;
            newNode.Children.CollectionPendingNodeRemoval += HandleCollectionPendingNodeRemoval;
            newNode.Children.CollectionNodesMoved += HandleCollectionNodesMoved;
            newNode.Children.CollectionNodeException += HandleCollectionNodeException;

            try {
                // If a handler of the added event throws, the node is removed again and the
                // message goes out through the exception event instead of propagating. RemoveNode
                // also resets the active node.
                Safe.OnCollectionNodeAdded(new CollectionNodeAddedEventArgs(newNode));
            }
            catch (Exception e) {
                RemoveNode(newNode);
                Safe.OnCollectionNodeException(new CollectionNodeExceptionThrownEventArgs(e.Message));
                return false;
            }

            // The new node becomes active and expanded, so the next AddNode places relative to it.
            ActiveNode = newNode;
            newNode.IsExpanded = true;
            return true;
        }

        public Node First()
        {
            // Null when there is no Root or Root has no children; otherwise Root's first child.
            if (Root == null || Root.Children.Count == 0)
                return null;
            else
                return Root.Children.Unsafe[0];
        }

        public Node Last(bool skipCollapsed = true)
        {
            if (Root == null || Root.Children.Count == 0)
                return null;

            // Follows last children downward from Root. It stops at an image, at a collapsed
            // folder when skipCollapsed is set, or at a childless folder. Example: Root → [F1, F2
            // expanded → [i1, i2]] returns i2; with F2 collapsed it returns F2.
            Node n = Root;
            do
            {
                n = n.Children.Unsafe[n.Children.Unsafe.Count - 1];
                if (!n.IsFolder)
                    break;
                else if (skipCollapsed && !n.IsExpanded)
                    break;
            } while (n.Children.Count > 0);
            return n;
        }

        public void RemoveNode(Node item)
        {
            RemoveNode(item, true);
        }

        public void RemoveNode(Node item, bool notify)
        {
            // Clearing first means the removed node cannot stay active; the getter falls back to
            // the topmost ancestor.
            ActiveNode = null;
            item.MyIsMultiSelected = false;
            SelectedNodeSet.Remove(item);

            // remove childen first
            while (item.Children.Count > 0)
            {
                // Children are always taken from index 0, because each removal shifts the rest
                // down. Each child goes through its own collection's RemoveNode, so deeper
                // subtrees are emptied first and each child raises its own removed event.
                Node child = item.Children.Unsafe[0];
                item.Children.Unsafe.RemoveNode(child, true);
                // The child's RemoveNode updates only the set of the collection it runs on, so the
                // child is dropped from this set as well.
                SelectedNodeSet.Remove(child);
            }

            // remove this item now
            if (item.Parent == null)
                throw new ArgumentNullException();

            item.Parent.Children.Unsafe.Remove(item);

            if (notify)
                Safe.OnCollectionNodeRemoved(new CollectionNodeRemovedEventArgs(item));

            // if the root has no children, signal that the tree is empty
            Node root = Root;
            // Checked from the topmost ancestor, so the empty event reports that the whole tree
            // has no top-level children left.
            while (root.Parent != null)
                root = root.Parent;
            if (root.Children.Count == 0)
            {
                Safe.OnCollectionEmpty(new CollectionEmptyEventArgs());
            }

            // update the tree selection
            if (notify && !m_ignoreNotifyFlag)
                OnTreeSelectionChanged(new TreeSelectionChangedEventArgs(this));
        }

        /// <summary>
        /// Inserts at the target's index, which puts the node before the target. The After variant
        /// uses i + 1. Removing first is needed so that the target's index reflects the list after
        /// the node has left it.
        /// </summary>
        private void MoveFolderBeforeFolder(Node node, Node target)
        {
            node.Parent.Children.Unsafe.Remove(node);
            node.Parent = null;

            int i = target.Parent.Children.Unsafe.IndexOf(target);
            target.Parent.Children.Unsafe.Insert(i, node);
            node.Parent = target.Parent;
        }

        private void MoveFolderAfterFolder(Node node, Node target)
        {
            node.Parent.Children.Unsafe.Remove(node);
            node.Parent = null;

            int i = target.Parent.Children.Unsafe.IndexOf(target);
            target.Parent.Children.Unsafe.Insert(i + 1, node);
            node.Parent = target.Parent;
        }

        /// <summary>
        /// Appends to the end of the folder's child list, so calls in list order keep the moved
        /// images in that order.
        /// </summary>
        private void MoveImageToEndOfFolder(Node node, Node target)
        {
            node.Parent.Children.Unsafe.Remove(node);
            node.Parent = null;
            target.Children.Unsafe.Add(node);
            node.Parent = target;
        }

        /// <summary>
        /// Same remove-then-index steps as the folder moves, with an image as the target, so the
        /// node joins the target's parent list.
        /// </summary>
        private void MoveImageBeforeImage(Node node, Node target)
        {
            node.Parent.Children.Unsafe.Remove(node);
            node.Parent = null;

            int i = target.Parent.Children.Unsafe.IndexOf(target);
            target.Parent.Children.Unsafe.Insert(i, node);
            node.Parent = target.Parent;
        }

        private void MoveImageAfterImage(Node node, Node target)
        {
            node.Parent.Children.Unsafe.Remove(node);
            node.Parent = null;

            int i = target.Parent.Children.Unsafe.IndexOf(target);
            target.Parent.Children.Unsafe.Insert(i + 1, node);
            node.Parent = target.Parent;
        }

        public bool MoveNodes(List<Node> nodesToMove, Node target)
        {
            return MoveNodes(nodesToMove, target, true);
        }

        /// <summary>
        /// Returns false and moves nothing when the target is in the list, when folders and images
        /// are mixed, or when folders are dropped on an image. An empty list returns true and
        /// raises no event. Folders go before or after the target folder. Images go to the end of a
        /// target folder, or before or after a target image. Each successful move ends with one
        /// moved event.
        /// </summary>
        public bool MoveNodes(List<Node> nodesToMove, Node target, bool topHalf)
        {
            foreach (Node node in nodesToMove)
            {
                if (node == target)
                    return false;
            }

            int nImages = 0;
            int nFolders = 0;
            foreach (Node node in nodesToMove)
            {
                if (node.IsFolder)
                    nFolders++;
                else
                    nImages++;
            }

            if (nImages > 0 && nFolders > 0)
                return false;
            if (nImages == 0 && nFolders == 0)
                return true;

            // "Move" the nodes in the dataset
            if (nFolders > 0)
            {
                if (!target.IsFolder)
                    return false;

                for (int k = 0; k < nodesToMove.Count; k++)
                {
                    // For a drop before the target, nodes are inserted in list order, each just
                    // before the target: [A, B] on T gives A, B, T. For a drop after it, the list
                    // is walked from last to first, each node inserted at the target's index + 1:
                    // [A, B] again gives T, A, B.
                    if (topHalf)
                        MoveFolderBeforeFolder(nodesToMove[k], target);
                    else
                        MoveFolderAfterFolder(nodesToMove[nodesToMove.Count - 1 - k], target);
                }

                Safe.OnCollectionNodesMoved(new CollectionNodesMovedEventArgs(nodesToMove, target));
                return true;
            }

            if (target.IsFolder)
            {
                foreach (Node node in nodesToMove)
                    MoveImageToEndOfFolder(node, target);

                Safe.OnCollectionNodesMoved(new CollectionNodesMovedEventArgs(nodesToMove, target));
                return true;
            }

            if (topHalf)
            {
                foreach (Node node in nodesToMove)
                    MoveImageBeforeImage(node, target);
            }
            else
            {
                // Reversing gives the same ordering trick for images, but it changes the caller's
                // list in place. The moved event then carries the reversed list.
                nodesToMove.Reverse();
                foreach (Node node in nodesToMove)
                    MoveImageAfterImage(node, target);
            }

            Safe.OnCollectionNodesMoved(new CollectionNodesMovedEventArgs(nodesToMove, target));
            return true;
        }

        private bool SelectAllVisitor(Node n, object a, object b, object c)
        {
            // Returning true keeps the walk going, so every node is selected.
            _setSelection(n);
            return true;
        }

        public void SelectAll()
        {
            // One selection event is raised even when every node was already selected.
            VisitDFS(new NodeCollection.VisitationDelegate(SelectAllVisitor), null, null, null);
            OnTreeSelectionChanged(new TreeSelectionChangedEventArgs(this));
        }

        public void ClearSelection(bool notify)
        {
            // Flags are cleared before the set is emptied, so no node stays marked. The notify
            // flag lets callers clear silently before setting a new selection.
            foreach (Node node in SelectedNodeSet)
                node.MyIsMultiSelected = false;
            SelectedNodeSet.Clear();

            if (notify)
                OnTreeSelectionChanged(new TreeSelectionChangedEventArgs(this));
        }

        // Sets the multiselection on the given node only.

        public void SetSelection(Node n)
        {
            // The event is raised only when the node was newly selected; selecting it again is
            // silent.
            if (_setSelection(n))
                OnTreeSelectionChanged(new TreeSelectionChangedEventArgs(this));
        }

        /*
         * This function is used when the datatree control needs to select all nodes
         * between two nodes (p and q). (order doesn't matter). 
         * I.E. shift click
         *
         * "The implementation of this function has to go through BuildList"
         * "it shall always return a valid list, therefore no exceptions need
         *  to be anticipated for p and q".
         */

        public void SetSelection(Node p, Node q)
        {
            // Nodes numbered from p to q in preorder, both included, are added to the current
            // selection. The earlier selection is not cleared.
            List<Node> l = BuildList(p, q);
            SetSelection(l);
        }

        /*
         * This function is used to select a group of nodes, the given list
         * is the list of nodes to be selected (includes 'head' node).
         */

        public void SetSelection(IList<Node> list)
        {
            // Adds each node without clearing earlier selections, then raises one event, even when
            // the list is empty or nothing changed.
            foreach (Node n in list)
                _setSelection(n);
            OnTreeSelectionChanged(new TreeSelectionChangedEventArgs(this));
        }

        /*
         * This function returns true if the node was inserted, false if it was already
         * in the selection set.
         */

        bool _setSelection(Node n)
        {
            // If already in the selection set, do nothing
            if (!n.MyIsMultiSelected)
            {
                n.MyIsMultiSelected = true;
                SelectedNodeSet.Add(n);
                return true;
            }
            return false;
        }

        /*
         * This function removes a node from the selection set 
         *
         * "Note: method shall do nothing if the node is not currently selected"
         */

        public void UnsetSelection(Node n)
        {
            if (n.MyIsMultiSelected)
            {
                n.MyIsMultiSelected = false;
                SelectedNodeSet.Remove(n);

                OnTreeSelectionChanged(new TreeSelectionChangedEventArgs(this));
            }
        }

        /*
         * This function's purpose is to compare two nodes based on their placement
         * in the tree (using the DFSNumber property, which must be set in advance).
         *
         * "it shall always return a valid list, therefore no exceptions need to be
         *  anticipated for p and q"
         */

        static int CompareNodesByTreePosition(Node p, Node q)
        {
            // Returns -1, 1 or 0 as p's DFSNumber is lower than, higher than or equal to q's.
            if (p.DFSNumber < q.DFSNumber)
                return -1;
            else if (p.DFSNumber > q.DFSNumber)
                return 1;
            return 0;
        }

        /*
         * This function's purpose is to sort the given list of nodes according
         * to their occurence in the tree (using the DFSNumber attribute of each node).
         */

        private void SortList(ref List<Node> list)
        {
            // Numbers are refreshed so the sort reflects current positions.
            BuildIndexPositions();

            Comparison<Node> c = new Comparison<Node>(CompareNodesByTreePosition);
            list.Sort(c);
        }

        private bool SelectionListValidForImagesVisitor(Node n, object a, object b, object c)
        {
            // Returns false at the first multiselected folder, so VisitDFS with this visitor
            // returns true only when no folder is selected.
            if (!n.MyIsMultiSelected)
                return true;

            if (!n.IsFolder)
                return true;
            return false;
        }

        private bool SelectionListValidForFoldersVisitor(Node n, object a, object b, object c)
        {
            // Returns false at the first multiselected image, so VisitDFS with this visitor
            // returns true only when no image is selected.
            if (!n.MyIsMultiSelected)
                return true;

            if (n.IsFolder)
                return true;
            return false;
        }

        public HashSet<Node> GetSelectionSet()
        {
            // The live set itself is returned, so changes made by the caller alter this
            // collection's selection without updating node flags.
            return SelectedNodeSet;
        }

        /*
         * Assumes that the nodes in the selection set are valid.
         */

        public List<Node> BuildSelectionList(out int numImages, out int numFolders)
        {
            // The list follows the set's enumeration order, not tree order. The counts let a
            // caller reject mixed selections, as MoveNodes does.
            List<Node> list = new List<Node>();
            numImages = numFolders = 0;

            foreach (Node node in SelectedNodeSet)
            {
                list.Add(node);
                if (node.IsFolder) numFolders++;
                else numImages++;
            }
            return list;
        }

        // This function determines whether we can perform this drag and drop or not. If it is not
        // valid, we are disallowed by the cursor from performing the drag and drop (e.g. not over a
        // drop target or have disparate types as parents).

        public bool IsValidDragAndDrop(Node target)
        {
            // The target must share the active node's parent. The selection must then be all
            // images or all folders; an empty selection passes both tests.
            if (target.Parent != ActiveNode.Parent)
                return false;
            if (VisitDFS(new NodeCollection.VisitationDelegate(SelectionListValidForImagesVisitor), null, null, null)
                || VisitDFS(new NodeCollection.VisitationDelegate(SelectionListValidForFoldersVisitor), null, null, null))
            {
                return true;
            }
            return false;
        }
    }
}
