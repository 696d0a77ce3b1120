/*
 * Drives the FrmExample screen through three scenarios and checks grid row counts, a cell value
 * and the collected messages. Each test opens a fresh form in a using block, reaches its private
 * controls by field name through Field, and fires its handlers by name through Click. The pager
 * test also checks that the floating pager's 新增 button adds one row to the grid it is bound to.
 */
using System.Linq;
using System.Windows.Forms;
using EVRILIO.UI.Common.SystemManage;
using VELTALIX.Framework.Controls;
using Xunit;

namespace EVRILIO.Tests
{
    public partial class ScreensTests
    {
        [Fact]
        public void ExampleFloatPagerBindsTheGridAndItsAddButtonAddsARow()
        {
            using (FrmExample example = Open(new FrmExample()))
            {
                Click(example, "button5_Click");
                LYFlexGrid grid = Field<LYFlexGrid>(example, "lyFlexGrid3");
                // After the button5 handler runs, the grid holds exactly one data row below its
                // fixed rows.
                Assert.Equal(grid.Rows.Fixed + 1, grid.Rows.Count);
                Assert.Equal("张三疯", grid[grid.Rows.Fixed, "USERNAME"]);

                // The tab holding the pager is selected before the pager view for the grid is
                // fetched and its 新增 button is pressed.
                Field<TabControl>(example, "lyTabControl2").SelectedTab = Field<TabPage>(example, "tabPage12");
                LYFloatPagerView pager = Field<LYFloatPager>(example, "lyFloatPager1").GetControl(grid);
                pager.Controls.OfType<Button>().Single(b => b.Text == "新增").PerformClick();
                // DoEvents runs queued UI work before the row count is checked again, which should
                // now show one more row.
                Application.DoEvents();
                Assert.Equal(grid.Rows.Fixed + 2, grid.Rows.Count);
                Assert.Empty(messages);
            }
        }

        [Fact]
        public void ExampleReportQueryFindsTheSignedInDealer()
        {
            using (FrmExample example = Open(new FrmExample()))
            {
                Field<Control>(example, "lyTextBox212").Text = "PV";
                Click(example, "lyButton25_Click");
            }
            // messages is checked after the form is disposed, so anything raised while closing is
            // included; exactly one entry, 共1条, is expected.
            Assert.Equal(new[] { "共1条" }, messages);
        }

        [Fact]
        public void ExampleCrossTableSumsTheSourceByDealerUnderModelHeaders()
        {
            using (FrmExample example = Open(new FrmExample()))
            {
                // The toolStripButton1 handler runs before the toolStripButton2 handler, and the
                // cross table is read from lyFlexGrid5 afterwards.
                Click(example, "toolStripButton1_Click");
                Click(example, "toolStripButton2_Click");
                LYFlexGrid grid = Field<LYFlexGrid>(example, "lyFlexGrid5");
                // one row per brand and dealer; the header rows stack series, base series and model
                Assert.Equal(grid.Rows.Fixed + 2, grid.Rows.Count);
                Assert.Equal(3, grid.Rows.Fixed);
                Assert.Empty(messages);
            }
        }
    }
}
