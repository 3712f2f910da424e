/*
 * Holds one tree item's display and selection state for a WPF view without any field being of a
 * WPF type. Every property setter raises PropertyChanged. The checked, active and multi-selected
 * setters also raise their own events, but only when the value actually changes. The active event
 * fires only when a node becomes active. Children are kept in a NodeCollection built around this
 * node. Double-click handlers are collected into one delegate that the tree control raises through
 * RaiseDoubleClick.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace TelveLix.TreeControl
{
    /// <summary>
    /// One item of the tree: a folder (an encode job) or an image (a tile). Its children live in
    /// their own collection that shares the tree's root. Fields hold no WPF types so that the
    /// collections work without a WPF host; the WPF-typed properties convert on access.
    /// </summary>
    public class Node : INotifyPropertyChanged
    {
        /// <summary>
        /// Static and shared by all nodes, so SetIsCheckBoxVisible changes the value every node
        /// reports. No node raises a change notification for it.
        /// </summary>
        private static bool s_isCheckBoxVisible = true;

        private string m_name;
        private string m_toolTipText;
        /// <summary>
        /// Stored as object so that no field has a WPF type. The IconSource getter casts it back,
        /// and reads null until it is set.
        /// </summary>
        private object m_iconSource;
        /// <summary>
        /// Holds a boxed Visibility once set. While it is null the getter reports Visible, so a new
        /// node starts visible.
        /// </summary>
        private object m_visibility;
        private bool m_isExpanded;
        private bool m_isChecked;
        private bool m_isActive;
        private bool m_isHovered;
        private bool m_isMultiSelected;
        /// <summary>
        /// Double-click handlers kept as one combined delegate rather than an event field.
        /// RaiseDoubleClick calls it late-bound.
        /// </summary>
        private Delegate m_doubleClick;

        public Node(bool isFolder)
        {
            IsFolder = isFolder;
            // The collection is given this node, so the children it holds belong to this node.
            Children = new NodeCollection(new UnsafeNodeCollection(this));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public event CheckedNodeChangedEventHandler CheckedNodeChanged;
        public event ActiveNodeChangedEventHandler ActiveNodeChanged;
        public event MultiselectedNodeChangedEventHandler MultiselectedNodeChanged;

        /// <summary>
        /// Custom accessors store handlers in m_doubleClick. Removing a handler that was never
        /// added leaves the list as it was. Removing the last one leaves null, which
        /// RaiseDoubleClick skips.
        /// </summary>
        public event MouseButtonEventHandler DoubleClick
        {
            add { m_doubleClick = Delegate.Combine(m_doubleClick, value); }
            remove { m_doubleClick = Delegate.Remove(m_doubleClick, value); }
        }

        public NodeCollection Children { get; private set; }
        public Node Parent { get; set; }
        public bool IsFolder { get; private set; }
        public bool MarkedForRemoval { get; set; }
        public int DFSNumber { get; set; }

        /// <summary>Decides whether this node may be dropped onto the given target.</summary>
        public Func<Node, bool> IsLegalMove { get; set; }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; Notify("Name"); }
        }

        public string ToolTipText
        {
            get { return m_toolTipText; }
            set { m_toolTipText = value; Notify("ToolTipText"); }
        }

        public System.Windows.Media.ImageSource IconSource
        {
            get { return (System.Windows.Media.ImageSource)m_iconSource; }
            set { m_iconSource = value; Notify("IconSource"); }
        }

        public System.Windows.Visibility Visibility
        {
            get { return m_visibility == null ? System.Windows.Visibility.Visible : (System.Windows.Visibility)m_visibility; }
            set { m_visibility = value; Notify("Visibility"); }
        }

        public bool IsExpanded
        {
            get { return m_isExpanded; }
            set { m_isExpanded = value; Notify("IsExpanded"); }
        }

        public bool IsCheckBoxVisible
        {
            get { return s_isCheckBoxVisible; }
        }

        public bool IsChecked
        {
            get { return m_isChecked; }
            set
            {
                // An unchanged value returns early, so setting the same value twice raises neither
                // PropertyChanged nor CheckedNodeChanged.
                if (m_isChecked == value)
                    return;
                m_isChecked = value;
                Notify("IsChecked");
                // Raised after PropertyChanged, so handlers see the new value already stored and
                // notified.
                CheckedNodeChanged?.Invoke(this, new CheckedNodeChangedEventArgs(this));
            }
        }

        public bool MyIsActive
        {
            get { return m_isActive; }
            set
            {
                if (m_isActive == value)
                    return;
                m_isActive = value;
                Notify("MyIsActive");
                // Deactivation only notifies the property. ActiveNodeChanged is raised just for a
                // node becoming active.
                if (value)
                    ActiveNodeChanged?.Invoke(this, new ActiveNodeChangedEventArgs(this));
            }
        }

        public bool MyIsHovered
        {
            get { return m_isHovered; }
            // No equality guard: every set raises PropertyChanged, even with the same value.
            set { m_isHovered = value; Notify("MyIsHovered"); }
        }

        public bool MyIsMultiSelected
        {
            get { return m_isMultiSelected; }
            set
            {
                if (m_isMultiSelected == value)
                    return;
                m_isMultiSelected = value;
                Notify("MyIsMultiSelected");
                MultiselectedNodeChanged?.Invoke(this, new MultiselectedNodeChangedEventArgs(this));
            }
        }

        public static void SetIsCheckBoxVisible(bool visible)
        {
            s_isCheckBoxVisible = visible;
        }

        internal void RaiseDoubleClick(MouseButtonEventArgs e)
        {
            // DynamicInvoke calls the handlers in the order they were added. An exception from a
            // handler arrives wrapped in a TargetInvocationException.
            m_doubleClick?.DynamicInvoke(this, e);
        }

        protected void Notify(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// The invisible top of a tree, or a section header below it; always a folder.
    /// </summary>
    public class RootNode : Node
    {
        /// <summary>
        /// Passes true, so every RootNode is a folder.
        /// </summary>
        public RootNode() : base(true)
        {
        }
    }
}
