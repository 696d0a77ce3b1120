// Stands in for ComponentOne C1InputPanel (C1.Win.C1InputPanel): the input panel, on a Windows Forms panel.
using System.Windows.Forms;

namespace C1.Win.C1InputPanel
{
    public class C1InputPanel : Panel
    {
    }
}
