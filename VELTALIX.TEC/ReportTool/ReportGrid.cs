using System.Windows.Forms;

namespace VELTALIX.ReportTool.Winform.ReportControl
{
    /// <summary>The report tool's grid of report rows: a plain DataGridView.</summary>
    public class ReportGrid : DataGridView
    {
    }
}
