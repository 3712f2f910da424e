/*
 * Carries the node collection that a delete-key event applies to, fixed at construction.
 */
using System;

namespace TelveLix.TreeControl
{
    public class DeleteKeyEventArgs : EventArgs
    {
        public DeleteKeyEventArgs(NodeCollection nodes)
        {
            Nodes = nodes;
        }

        public NodeCollection Nodes { get; private set; }
    }
}
