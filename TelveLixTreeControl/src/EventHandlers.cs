namespace TelveLix.TreeControl
{
    public delegate void ActiveNodeChangedEventHandler(object sender, ActiveNodeChangedEventArgs e);
    public delegate void MultiselectedNodeChangedEventHandler(object sender, MultiselectedNodeChangedEventArgs e);
    public delegate void CheckedNodeChangedEventHandler(object sender, CheckedNodeChangedEventArgs e);
    public delegate void CollectionNodeAddedEventHandler(object sender, CollectionNodeAddedEventArgs e);
    public delegate void CollectionNodeRemovedEventHandler(object sender, CollectionNodeRemovedEventArgs e);
    public delegate void CollectionPendingNodeRemovalEventHandler(object sender, CollectionPendingNodeRemovalEventArgs e);
    public delegate void CollectionEmptyEventHandler(object sender, CollectionEmptyEventArgs e);
    public delegate void CollectionNodesMovedEventHandler(object sender, CollectionNodesMovedEventArgs e);
    public delegate void CollectionNodesDroppedEventHandler(object sender, CollectionNodesDroppedEventArgs e);
    public delegate void TreeSelectionChangedEventHandler(object sender, TreeSelectionChangedEventArgs e);
    public delegate void DeleteKeyEventHandler(object sender, DeleteKeyEventArgs e);
    public delegate void CollectionNodeExceptionThrownEventHandler(object sender, CollectionNodeExceptionThrownEventArgs e);
}
