/*
 * Delegate signatures for collapse and expand notifications, each with a before and an after form
 * carrying its own event-args type.
 */
namespace VELTALIX.Framework.Controls
{
    public delegate void CollapsedEventHandler(object sender, CollapsedEventArgs e);

    public delegate void CollapsingEventHandler(object sender, CollapsingEventArgs e);

    public delegate void ExpandedEventHandler(object sender, ExpandedEventArgs e);

    public delegate void ExpandingEventHandler(object sender, ExpandingEventArgs e);
}
