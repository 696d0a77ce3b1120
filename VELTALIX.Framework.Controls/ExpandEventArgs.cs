using System;
using System.ComponentModel;

namespace VELTALIX.Framework.Controls
{
    public class CollapsedEventArgs : EventArgs
    {
    }

    public class CollapsingEventArgs : CancelEventArgs
    {
    }

    public class ExpandedEventArgs : EventArgs
    {
    }

    public class ExpandingEventArgs : CancelEventArgs
    {
    }
}
