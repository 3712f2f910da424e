/// <summary>Called by the native viewer to tell the managed side that something changed.</summary>
public delegate void ViewerNotificationCallback();
