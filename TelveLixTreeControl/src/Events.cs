/*
 * Event argument types that each carry one value about a tree event. Most hold the Node the event
 * concerns as Source. The selection-change type holds the whole UnsafeNodeCollection instead, and
 * the exception type holds only a message string. Each value is set once in the constructor and
 * exposed through a property with a private setter, so handlers can read it but not replace it.
 */
using System;

namespace TelveLix.TreeControl
{
    public class TreeSelectionChangedEventArgs : EventArgs
    {
        public TreeSelectionChangedEventArgs(UnsafeNodeCollection source)
        {
            Source = source;
        }
        public UnsafeNodeCollection Source { get; private set; }
    }

    public class CheckedNodeChangedEventArgs : EventArgs
    {
        public CheckedNodeChangedEventArgs(Node source)
        {
            Source = source;
        }
        public Node Source { get; private set; }
    }

    public class ActiveNodeChangedEventArgs : EventArgs
    {
        public ActiveNodeChangedEventArgs(Node source)
        {
            Source = source;
        }
        public Node Source { get; private set; }
    }

    public class MultiselectedNodeChangedEventArgs : EventArgs
    {
        public MultiselectedNodeChangedEventArgs(Node source)
        {
            Source = source;
        }
        public Node Source { get; private set; }
    }

    public class CollectionNodeAddedEventArgs : EventArgs
    {
        public CollectionNodeAddedEventArgs(Node source)
        {
            Source = source;
        }
        public Node Source { get; private set; }
    }

    public class CollectionNodeExceptionThrownEventArgs : EventArgs
    {
        /// <summary>
        /// Only the message text is kept; the exception object is not passed on, so handlers cannot
        /// see its type or stack trace.
        /// </summary>
        public CollectionNodeExceptionThrownEventArgs(string eventMessage)
        {
            ExceptionMessage = eventMessage;
        }
        public string ExceptionMessage {get; private set;}
    }

    public class CollectionNodeRemovedEventArgs : EventArgs
    {
        public CollectionNodeRemovedEventArgs(Node source)
        {
            Source = source;
        }
        public Node Source { get; private set; }
    }
}
