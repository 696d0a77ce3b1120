// Stands in for ComponentOne C1Command (C1.Win.C1Command): context menu, docking tab, nav/out/topic bars, on Windows Forms.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Command
{
    public class C1ContextMenu : ContextMenuStrip
    {
    }

    public class C1DockingTab : TabControl
    {
    }

    public class C1NavBar : Panel
    {
    }

    public class C1OutBar : Panel
    {
    }

    public class C1TopicBar : Panel
    {
    }
}
