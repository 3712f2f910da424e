using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace TelveLix.TreeControl
{
    /// <summary>
    /// WPF tree over a NodeCollection. The control owns the invisible root node; its items are the
    /// root's children, each shown with its checkbox, icon and name. Clicks, keys and drag and drop
    /// are passed on to the NodeManager, which keeps the selection and raises the events.
    /// </summary>
    public class LtiTreeView : TreeView
    {
        private Point m_dragStart;
        private bool m_dragging;

        public LtiTreeView()
        {
            NodeCollection.Dispatcher = Dispatcher;
            root = new RootNode();
            NodeManager = root.Children;
            ItemsSource = NodeManager.Unsafe;
            ItemTemplate = CreateItemTemplate();
            ItemContainerStyle = CreateItemStyle();
            AllowDrop = true;
        }

        public RootNode root { get; private set; }

        public NodeCollection NodeManager { get; private set; }

        private static HierarchicalDataTemplate CreateItemTemplate()
        {
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            panel.SetBinding(ToolTipProperty, new Binding("ToolTipText"));
            var check = new FrameworkElementFactory(typeof(CheckBox));
            check.SetBinding(ToggleButtonIsCheckedProperty, new Binding("IsChecked"));
            check.SetBinding(VisibilityProperty, new Binding("IsCheckBoxVisible") { Converter = new BooleanToVisibilityConverter() });
            panel.AppendChild(check);
            var icon = new FrameworkElementFactory(typeof(Image));
            icon.SetBinding(Image.SourceProperty, new Binding("IconSource"));
            icon.SetValue(WidthProperty, 16.0);
            icon.SetValue(MarginProperty, new Thickness(2, 0, 2, 0));
            panel.AppendChild(icon);
            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding("Name"));
            panel.AppendChild(text);
            return new HierarchicalDataTemplate { ItemsSource = new Binding("Children.Unsafe"), VisualTree = panel };
        }

        private static DependencyProperty ToggleButtonIsCheckedProperty
        {
            get { return System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty; }
        }

        private static Style CreateItemStyle()
        {
            var style = new Style(typeof(TreeViewItem));
            style.Setters.Add(new Setter(VisibilityProperty, new Binding("Visibility")));
            style.Setters.Add(new Setter(TreeViewItem.IsExpandedProperty, new Binding("IsExpanded") { Mode = BindingMode.TwoWay }));
            var selected = new DataTrigger { Binding = new Binding("MyIsMultiSelected"), Value = true };
            selected.Setters.Add(new Setter(BackgroundProperty, SystemColors.HighlightBrush));
            selected.Setters.Add(new Setter(ForegroundProperty, SystemColors.HighlightTextBrush));
            style.Triggers.Add(selected);
            var hovered = new DataTrigger { Binding = new Binding("MyIsHovered"), Value = true };
            hovered.Setters.Add(new Setter(BorderBrushProperty, SystemColors.HotTrackBrush));
            style.Triggers.Add(hovered);
            return style;
        }

        /// <summary>The node whose row is under the given element, or null.</summary>
        private static Node NodeFrom(object source)
        {
            var element = source as DependencyObject;
            while (element != null && !(element is TreeViewItem))
                element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            var item = element as TreeViewItem;
            return item == null ? null : item.DataContext as Node;
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            Node node = NodeFrom(e.OriginalSource);
            if (node == null)
                return;
            if (e.ClickCount == 2)
            {
                node.RaiseDoubleClick(e);
                return;
            }
            m_dragStart = e.GetPosition(this);
            if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
            {
                if (node.MyIsMultiSelected)
                    NodeManager.UnsetSelection(node);
                else
                    NodeManager.SetSelection(node);
            }
            else if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0 && NodeManager.ActiveNode != null)
            {
                NodeManager.SetSelection(NodeManager.ActiveNode, node);
                return;
            }
            else if (!node.MyIsMultiSelected)
            {
                NodeManager.ClearSelection();
                NodeManager.SetSelection(node);
            }
            NodeManager.ActiveNode = node;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            NodeManager.HoveredNode = NodeFrom(e.OriginalSource);
            if (e.LeftButton != MouseButtonState.Pressed || m_dragging || NodeManager.HoveredNode == null)
                return;
            Vector moved = e.GetPosition(this) - m_dragStart;
            if (System.Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance
                && System.Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;
            m_dragging = true;
            DragDrop.DoDragDrop(this, new DataObject(typeof(LtiTreeView), this), DragDropEffects.Move);
            m_dragging = false;
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            NodeManager.HoveredNode = null;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                NodeManager.OnDeleteKeyPressed(new DeleteKeyEventArgs(NodeManager));
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            Node target = NodeFrom(e.OriginalSource);
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effects = DragDropEffects.Copy;
            else if (e.Data.GetDataPresent(typeof(LtiTreeView)) && CanDrop(target))
                e.Effects = DragDropEffects.Move;
            else
                e.Effects = DragDropEffects.None;
            e.Handled = true;
        }

        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);
            Node target = NodeFrom(e.OriginalSource);
            bool topHalf = InTopHalf(e, e.OriginalSource);
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                var files = new StringCollection();
                files.AddRange((string[])e.Data.GetData(DataFormats.FileDrop));
                NodeManager.OnCollectionNodesDropped(new CollectionNodesDroppedEventArgs(files, target, topHalf));
            }
            else if (e.Data.GetDataPresent(typeof(LtiTreeView)) && CanDrop(target))
            {
                var moving = new List<Node>(NodeManager.GetSelectionSet());
                NodeManager.MoveNodes(moving, target, topHalf);
            }
            e.Handled = true;
        }

        /// <summary>
        /// A drop the collection allows and that each selected node's IsLegalMove allows.
        /// </summary>
        private bool CanDrop(Node target)
        {
            return target != null && NodeManager.IsValidDragAndDrop(target)
                && NodeManager.GetSelectionSet().All(node => node.IsLegalMove == null || node.IsLegalMove(target));
        }

        private static bool InTopHalf(DragEventArgs e, object source)
        {
            var element = source as FrameworkElement;
            return element != null && e.GetPosition(element).Y < element.ActualHeight / 2;
        }
    }
}
