using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TelveLix.TreeControl;

namespace UnitTests
{
    /// <summary>
    /// The job tree's rules, through the NodeCollection that LtiTreeView hands out as NodeManager:
    /// root, folders (jobs) and images (tiles).
    /// </summary>
    [TestClass]
    public class TreeControlTests
    {
        private RootNode root;
        private NodeCollection manager;
        private Node a, a1, a2, b, b1;

        [TestInitialize]
        public void BuildTree()
        {
            NodeCollection.Dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            root = new RootNode();
            manager = root.Children;
            a = Add(true, root, "a");
            a1 = Add(false, a, "a1");
            a2 = Add(false, a, "a2");
            b = Add(true, root, "b");
            b1 = Add(false, b, "b1");
        }

        private Node Add(bool folder, Node active, string name)
        {
            var n = new Node(folder) { Name = name };
            manager.ActiveNode = active;
            Assert.IsTrue(manager.AddNode(n, false));
            return n;
        }

        private static string Names(Node folder)
        {
            return string.Join(",", folder.Children.Unsafe.Select(n => n.Name));
        }

        [TestMethod]
        public void AddingFollowsTheActiveNode()
        {
            Assert.AreEqual("a,b", Names(root));
            Assert.AreEqual("a1,a2", Names(a));

            // An image added while the root is active goes into the first folder.
            manager.ActiveNode = root;
            var top = new Node(false) { Name = "top" };
            Assert.IsTrue(manager.AddNode(top, true));
            Assert.AreEqual("top,a1,a2", Names(a));
            Assert.AreSame(top, manager.ActiveNode);

            // An image added in the top half of an image goes before it.
            manager.ActiveNode = a2;
            manager.AddNode(new Node(false) { Name = "mid" }, true);
            Assert.AreEqual("top,a1,mid,a2", Names(a));

            // A folder added while an image is active goes beside the folders, never inside one.
            manager.ActiveNode = b1;
            var c = new Node(true) { Name = "c" };
            manager.AddNode(c, false);
            Assert.AreEqual("a,b,c", Names(root));
            Assert.AreSame(root, c.Parent);

            // An image has no folder to go into in an empty tree.
            var empty = new RootNode();
            Assert.IsFalse(empty.Children.AddNode(new Node(false)));
        }

        [TestMethod]
        public void SingleRangeAndCtrlSelection()
        {
            int changes = 0;
            manager.TreeSelectionChanged += (s, e) => changes++;

            manager.SetSelection(a1);
            Assert.IsTrue(a1.MyIsMultiSelected);
            Assert.AreEqual(1, changes);
            manager.SetSelection(a1);
            Assert.AreEqual(1, changes, "selecting a selected node again changes nothing");

            // A range runs in tree order whichever end comes first.
            manager.ClearSelection();
            manager.SetSelection(b1, a2);
            CollectionAssert.AreEquivalent(new[] { a2, b, b1 }, manager.GetSelectionSet().ToList());

            // Ctrl-click on a selected node takes it out of the selection alone.
            manager.UnsetSelection(b);
            CollectionAssert.AreEquivalent(new[] { a2, b1 }, manager.GetSelectionSet().ToList());
            Assert.IsFalse(b.MyIsMultiSelected);

            manager.SelectAll();
            Assert.AreEqual(5, manager.GetSelectionSet().Count);
            manager.ClearSelection();
            Assert.AreEqual(0, manager.GetSelectionSet().Count);
            Assert.IsFalse(a1.MyIsMultiSelected);
        }

        [TestMethod]
        public void RemovalHonoursAListenersVeto()
        {
            var removed = new List<Node>();
            bool emptied = false;
            manager.CollectionPendingNodeRemoval += (s, e) => e.ConfirmRemove = e.Source != a2;
            manager.CollectionNodeRemoved += (s, e) => removed.Add(e.Source);
            manager.CollectionEmpty += (s, e) => emptied = true;

            manager.SetSelection(new List<Node> { a1, a2, b });
            manager.RemoveSelectedNodes();

            Assert.AreEqual("a", Names(root));
            Assert.AreEqual("a2", Names(a));
            CollectionAssert.AreEquivalent(new[] { a1, b1, b }, removed, "a folder takes its images with it");
            Assert.IsFalse(emptied);

            manager.RemoveAllNodes();
            Assert.AreEqual(0, root.Children.Count);
            Assert.IsTrue(emptied);
        }

        [TestMethod]
        public void MoveRules()
        {
            int moves = 0;
            manager.CollectionNodesMoved += (s, e) => moves++;

            Assert.IsFalse(manager.MoveNodes(new List<Node> { a1, b }, b1), "images and folders together");
            Assert.IsFalse(manager.MoveNodes(new List<Node> { a1, b1 }, b1), "the target itself");
            Assert.IsFalse(manager.MoveNodes(new List<Node> { a }, b1), "a folder onto an image");
            Assert.AreEqual(0, moves);

            // An image dropped on a folder goes to its end.
            Assert.IsTrue(manager.MoveNodes(new List<Node> { a1 }, b));
            Assert.AreEqual("b1,a1", Names(b));
            Assert.AreSame(b, a1.Parent);

            // An image dropped on the top half of an image lands before it.
            Assert.IsTrue(manager.MoveNodes(new List<Node> { a2 }, b1, true));
            Assert.AreEqual("a2,b1,a1", Names(b));
            Assert.AreEqual("", Names(a));

            // A folder dropped on the bottom half of a folder lands after it.
            Assert.IsTrue(manager.MoveNodes(new List<Node> { a }, b, false));
            Assert.AreEqual("b,a", Names(root));
            Assert.AreEqual(3, moves);

            // Folders dropped together on the bottom half of a folder keep their order.
            var c = Add(true, root, "c");
            Assert.IsTrue(manager.MoveNodes(new List<Node> { b, a }, c, false));
            Assert.AreEqual("c,b,a", Names(root));

            // Drag and drop is offered only among siblings of the active node.
            manager.ActiveNode = b1;
            manager.SetSelection(b1);
            Assert.IsTrue(manager.IsValidDragAndDrop(a1));
            Assert.IsFalse(manager.IsValidDragAndDrop(a));
        }

        [TestMethod]
        public void NavigationInTreeOrder()
        {
            Assert.AreSame(a1, manager.NextDFSNode(a));
            Assert.AreSame(b, manager.NextDFSNode(a2));
            Assert.IsNull(manager.NextDFSNode(b1));
            Assert.AreSame(a2, manager.PreviousDFSNode(b));
            Assert.AreSame(a, manager.PreviousDFSNode(a1));
            Assert.IsNull(manager.NextSiblingNode(a2));
            Assert.AreSame(a1, manager.PreviousSiblingNode(a2));

            // The children of a collapsed folder are skipped unless asked for.
            a.IsExpanded = false;
            Assert.AreSame(b, manager.NextDFSNode(a));
            Assert.AreSame(a1, manager.NextDFSNode(a, false));
            Assert.AreSame(a, manager.PreviousDFSNode(b));

            Assert.AreSame(a, manager.First());
            Assert.AreSame(b1, manager.Last());
        }
    }
}
