/*
 * Wraps an UnsafeNodeCollection and forwards its operations to it, running each call on the thread
 * that owns the static Dispatcher. When the caller is already on that thread the delegate runs
 * inline; otherwise Dispatcher.Invoke waits until it has run there, and the boxed result is cast
 * back to the caller's type. Results assigned inside a delegate are read only after Run returns,
 * which works because Invoke does not return early. The constructor links the wrapper and the
 * wrapped collection both ways. The On* methods raise this wrapper's events with the wrapper as
 * sender, and a separate enumerator class walks an UnsafeNodeCollection by index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Threading;

namespace TelveLix.TreeControl
{
    public class NodeCollection : IEnumerable
    {
        /// <summary>
        /// Set by the constructor to the wrapped collection; assigning it later does not change
        /// m_unc, which every forwarding member uses.
        /// </summary>
        public UnsafeNodeCollection Unsafe { get; set; }

        /// <summary>
        /// One delegate type per return type lets the matching Run overload be picked from the
        /// anonymous method's body: a void body binds here, and a body returning int, bool or Node
        /// binds to the matching type below.
        /// </summary>
        private delegate void UpdateTheUIDelegate();
        private delegate bool UpdateTheUIDelegateBool();
        private delegate int UpdateTheUIDelegateInt();
        private delegate Node UpdateTheUIDelegateNode();

        private UnsafeNodeCollection m_unc;

        public NodeCollection (UnsafeNodeCollection unc)
        {
            m_unc = unc;
            // Gives the wrapped collection a reference back to this wrapper.
            m_unc.Safe = this;
            Unsafe = m_unc;
        }

        /// <summary>
        /// The enumerator walks a copy of the wrapped collection's nodes, which is taken on the UI
        /// thread through Run.
        /// </summary>
        public IEnumerator GetEnumerator ()
        {
            // Filled inside Run; because Run returns only after the delegate has run, snapshot is
            // no longer null at the return below.
            List<Node> snapshot = null;
            Run ((delegate {
                snapshot = new List<Node> ();
                // Copies by index on the dispatcher thread, so a Count of 3 copies items 0, 1 and
                // 2. Later changes to the collection do not affect an enumeration already started.
                for (int i = 0; i < m_unc.Count; i++) {
                    snapshot.Add (m_unc [i]);
                }
            }));
            return snapshot.GetEnumerator ();
        }

        /// <summary>
        /// Shared by every instance and must be set before any member runs, since Run calls
        /// CheckAccess on it.
        /// </summary>
        public static Dispatcher Dispatcher { get; set; }

        private void Run (UpdateTheUIDelegate d)
        {
            // On the owning thread the delegate runs directly and synchronously.
            if (Dispatcher.CheckAccess ()) {
                d.Invoke ();
            } else {
                // From another thread this call blocks until the delegate has finished on the
                // dispatcher thread.
                Dispatcher.Invoke (DispatcherPriority.Normal, d);
            }
        }

        private bool Run (UpdateTheUIDelegateBool d)
        {
            if (Dispatcher.CheckAccess ()) {
                return d.Invoke ();
            } else {
                // Dispatcher.Invoke returns object, so the bool result comes back boxed and is
                // unboxed here; the int and Node overloads below do the same.
                return (bool)Dispatcher.Invoke (DispatcherPriority.Normal, d);
            }
        }

        private int Run (UpdateTheUIDelegateInt d)
        {
            if (Dispatcher.CheckAccess ()) {
                return d.Invoke ();
            } else {
                return (int)Dispatcher.Invoke (DispatcherPriority.Normal, d);
            }
        }

        private Node Run (UpdateTheUIDelegateNode d)
        {
            if (Dispatcher.CheckAccess ()) {
                return d.Invoke ();
            } else {
                return (Node)Dispatcher.Invoke (DispatcherPriority.Normal, d);
            }
        }

        /// <summary>
        /// The three untyped arguments are passed unchanged to each visit, so a visitor can carry
        /// state without a closure.
        /// </summary>
        public delegate bool VisitationDelegate (Node node, object a, object b, object c);

        public bool VisitDFS (VisitationDelegate visitor, object a, object b, object c)
        {
            // The whole traversal runs as one dispatcher call, so the visitor's callbacks also run
            // on the dispatcher thread.
            return Run ((delegate { return m_unc.VisitDFS (visitor, a, b, c); }));
        }

        #region selectedNodes

        #region hoveredNode

        public Node ActiveNode {
            get { return Run ((delegate { return m_unc.ActiveNode; })); }
            set {
                Run ((delegate { m_unc.ActiveNode = value; }));
            }
        }

        public Node HoveredNode {
            get { return Run ((delegate { return m_unc.HoveredNode; })); }
            set {
                Run ((delegate { m_unc.HoveredNode = value; }));
            }
        }

        /// <summary>
        /// Returns whatever set the wrapped collection hands back; it is not copied here.
        /// </summary>
        public HashSet<Node> GetSelectionSet ()
        {
            HashSet<Node> set = null;
            Run ((delegate { set = m_unc.GetSelectionSet (); }));
            return set;
        }

        #endregion

        #endregion

        #region buildSelectionList

        public List<Node> BuildSelectionList (out int numImages, out int numFolders)
        {
            // C# forbids using out parameters inside an anonymous method, so the counts go into
            // locals and are copied to the out parameters once Run has returned.
            int _numImages = 0;
            int _numFolders = 0;
            List<Node> list = null;
            Run ((delegate {
                list = m_unc.BuildSelectionList (out _numImages, out _numFolders);
            }));
            numImages = _numImages;
            numFolders = _numFolders;
            return list;
        }

        #endregion

        #region moveNodes

        public bool MoveNodes (List<Node> nodesToMove, Node target)
        {
            return Run ((delegate { return m_unc.MoveNodes (nodesToMove, target); }));
        }

        public bool MoveNodes (List<Node> nodesToMove, Node target, bool topHalf)
        {
            return Run ((delegate {
                return m_unc.MoveNodes (nodesToMove, target, topHalf);
            }));
        }

        #endregion


        public Node Root {
            get { return Run ((delegate { return m_unc.Root; })); }
        }

        #region inherited

        #region changeSelections

        public void SelectAll ()
        {
            Run ((delegate { m_unc.SelectAll (); }));
        }

        public void ClearSelection ()
        {
            // Notification is on by default.
            ClearSelection (true);
        }

        public void ClearSelection (bool notify)
        {
            Run ((delegate { m_unc.ClearSelection (notify); }));
        }

        public void SetSelection (Node n)
        {
            Run ((delegate { m_unc.SetSelection (n); }));
        }

        public void SetSelection (IList<Node> n)
        {
            Run ((delegate { m_unc.SetSelection (n); }));
        }

        public void SetSelection (Node p, Node q)
        {
            // Selection by two nodes is forwarded with p and q in the same order.
            Run ((delegate { m_unc.SetSelection (p, q); }));
        }

        public void UnsetSelection (Node n)
        {
            Run ((delegate { m_unc.UnsetSelection (n); }));
        }

        #endregion

        #region addNodes

        public bool IsValidDragAndDrop (Node target)
        {
            return Run ((delegate { return m_unc.IsValidDragAndDrop (target); }));
        }

        public bool AddNode (Node newNode)
        {
            return Run ((delegate { return m_unc.AddNode (newNode); }));
        }

        public bool AddNode (Node newNode, bool topHalf)
        {
            return Run ((delegate { return m_unc.AddNode (newNode, topHalf); }));
        }

        #endregion

        #region size

        public int Count {
            get { return Run ((delegate { return m_unc.Count; })); }
        }

        #endregion

        #region removeNodes

        public void RemoveSelectedNodes ()
        {
            Run ((delegate { m_unc.RemoveSelectedNodes (); }));
        }

        public void RemoveAllNodes ()
        {
            Run ((delegate { m_unc.RemoveAllNodes (); }));
        }

        public bool AddToTop {
            get { return Run ((delegate { return m_unc.AddToTop; })); }
            set {
                Run ((delegate { m_unc.AddToTop = value; }));
            }
        }


        public void RemoveNode (Node item)
        {
            Run ((delegate { m_unc.RemoveNode (item); }));
        }
        #endregion

        #region syntacticSugar

        public Node ElementAt (int index)
        {
            // Goes through the wrapped collection's indexer, so an out-of-range index fails with
            // whatever that indexer throws, on the dispatcher thread.
            return Run ((delegate { return m_unc[index]; }));
        }

        public int IndexOf (Node node)
        {
            return Run ((delegate { return m_unc.IndexOf (node); }));
        }

        public Node First ()
        {
            return Run ((delegate { return m_unc.First (); }));
        }

        /// <summary>
        /// By default the wrapped collection is asked to skip collapsed nodes; PreviousDFSNode and
        /// NextDFSNode share this default.
        /// </summary>
        public Node Last (bool skipCollapsed = true)
        {
            return Run ((delegate { return m_unc.Last (skipCollapsed); }));
        }

        public bool Remove (Node node)
        {
            // Returns the wrapped collection's result, which separates Remove from the void
            // RemoveNode.
            return Run ((delegate { return m_unc.Remove (node); }));
        }

        #endregion syntacticSugar

        #region siblings

        public Node PreviousSiblingNode (Node node)
        {
            return Run ((delegate { return m_unc.PreviousSiblingNode (node); }));
        }

        public Node PreviousDFSNode (Node node, bool skipCollapsed = true)
        {
            return Run ((delegate { return m_unc.PreviousDFSNode (node, skipCollapsed); }));
        }

        public Node NextSiblingNode (Node node)
        {
            return Run ((delegate { return m_unc.NextSiblingNode (node); }));
        }

        public Node NextDFSNode (Node node, bool skipCollapsed = true)
        {
            return Run ((delegate { return m_unc.NextDFSNode (node, skipCollapsed); }));
        }

        #endregion siblings

        #region messages
        /// <summary>
        /// None of these events is marshalled through the Dispatcher; each is raised by its On*
        /// method below on the thread that calls it.
        /// </summary>
        public event ActiveNodeChangedEventHandler ActiveNodeChanged;

        public event MultiselectedNodeChangedEventHandler MultiselectedNodeChanged;

        public event CheckedNodeChangedEventHandler CheckedNodeChanged;

        public event CollectionNodeAddedEventHandler CollectionNodeAdded;

        public event CollectionNodeRemovedEventHandler CollectionNodeRemoved;

        public event CollectionPendingNodeRemovalEventHandler CollectionPendingNodeRemoval;

        public event CollectionEmptyEventHandler CollectionEmpty;

        public event CollectionNodesMovedEventHandler CollectionNodesMoved;

        public event CollectionNodesDroppedEventHandler CollectionNodesDropped;

        public event TreeSelectionChangedEventHandler TreeSelectionChanged;

        public event DeleteKeyEventHandler DeleteKeyPressed;

        public event CollectionNodeExceptionThrownEventHandler CollectionNodeException;


        /// <summary>
        /// Handlers run on the caller's thread with this wrapper, not the wrapped collection, as
        /// sender; with no subscribers nothing happens.
        /// </summary>
        public void OnActiveNodeChanged (ActiveNodeChangedEventArgs e)
        {
            if (ActiveNodeChanged != null) {
                ActiveNodeChanged (this, e);
            }
        }

        public void OnMultiselectedNodeChanged (MultiselectedNodeChangedEventArgs e)
        {
            if (MultiselectedNodeChanged != null) {
                MultiselectedNodeChanged (this, e);
            }
        }

        public void OnCheckedNodeChanged (CheckedNodeChangedEventArgs e)
        {
            if (CheckedNodeChanged != null) {
                CheckedNodeChanged (this, e);
            }
        }

        public void OnCollectionNodeAdded (CollectionNodeAddedEventArgs e)
        {
            if (CollectionNodeAdded != null) {
                CollectionNodeAdded (this, e);
            }
        }

        /// <summary>
        /// Unlike the other raisers, this one has a fallback: with no subscriber the exception
        /// message is written as a Trace error.
        /// </summary>
        public void OnCollectionNodeException (CollectionNodeExceptionThrownEventArgs e)
        {
            if (CollectionNodeException != null) {
                CollectionNodeException (this, e);
            } else {
                System.Diagnostics.Trace.TraceError (e.ExceptionMessage);
            }
        }

        public void OnCollectionNodeRemoved (CollectionNodeRemovedEventArgs e)
        {
            if (CollectionNodeRemoved != null) {
                CollectionNodeRemoved (this, e);
            }
        }

        public void OnCollectionPendingNodeRemoval (CollectionPendingNodeRemovalEventArgs e)
        {
            if (CollectionPendingNodeRemoval != null) {
                CollectionPendingNodeRemoval (this, e);
            }
        }

        public void OnCollectionEmpty (CollectionEmptyEventArgs e)
        {
            if (CollectionEmpty != null) {
                CollectionEmpty (this, e);
            }
        }

        public void OnCollectionNodesMoved (CollectionNodesMovedEventArgs e)
        {
            if (CollectionNodesMoved != null) {
                CollectionNodesMoved (this, e);
            }
        }

        public void OnCollectionNodesDropped (CollectionNodesDroppedEventArgs e)
        {
            if (CollectionNodesDropped != null) {
                CollectionNodesDropped (this, e);
            }
        }

        public void OnTreeSelectionChanged (TreeSelectionChangedEventArgs e)
        {
            if (TreeSelectionChanged != null) {
                TreeSelectionChanged (this, e);
            }
        }

        public void OnDeleteKeyPressed (DeleteKeyEventArgs e)
        {
            if (DeleteKeyPressed != null) {
                DeleteKeyPressed (this, e);
            }
        }

        #endregion messages

        #endregion inherited
    }

    /// <summary>
    /// Reads the UnsafeNodeCollection directly by index, without going through the Dispatcher.
    /// </summary>
    public class SafeNodeCollectionEnum : IEnumerator
    {
        public UnsafeNodeCollection _nodes;
        /// <summary>
        /// Starting at -1 makes the first MoveNext move to index 0.
        /// </summary>
        int position = -1;//enumerators are positioned before the first element
        //until the first MoveNext() call.

        public SafeNodeCollectionEnum (UnsafeNodeCollection list)
        {
            _nodes = list;
        }

        public bool MoveNext ()
        {
            position++;
            // Count is read again on every call, so with two nodes MoveNext returns true for
            // positions 0 and 1 and false at 2. Adding or removing nodes mid-walk changes how far
            // it goes.
            return (position < _nodes.Count);
        }

        public void Reset ()
        {
            // Resets to before the first element, so the next MoveNext starts again at index 0.
            position = -1;
        }

        public object Current {
            get {
                // Reading Current before MoveNext or after the end turns an
                // IndexOutOfRangeException from the indexer into InvalidOperationException; any
                // other exception type from the indexer passes through unchanged.
                try { return _nodes [position]; } catch (IndexOutOfRangeException) { throw new InvalidOperationException (); }
            }
        }
    }
}
