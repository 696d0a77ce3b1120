/*
 * Runs the announcement management screen. On load the grid's columns are defined, the pager is
 * given DataQuery as its page callback, and a first query runs. Each time the pager fetches a
 * page, DataQuery reads the title, publisher and date filters fresh and sends them with the paging
 * values to the notify service. View and modify act on the grid's current row, or fall back to the
 * last ticked row. Delete ticks through every checked row and calls the service once per row.
 * Adding, editing and deleting requery from page 1 on success.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using VELTALIX.Framework.Controls;
using EVRILIO.CacheData;
using EVRILIO.Interface.Common.NotifyManage;
using EVRILIO.Tools;
using EVRILIO.Tools.UIHelper;
using C1.Win.C1FlexGrid;
using VELTALIX.TEC.Framework.Component.Container;

namespace EVRILIO.UI.Common.NotifyManage
{
    /// <summary>
    /// 公告管理
    /// </summary>
    public partial class FrmAnnouncement : CYVATRA_BaseForm
    {
        private IContainer components = null;
        private LYGroupBox lyGroupBox1;
        /// <summary>
        /// Resolved from the container when the form is constructed, before InitializeComponent
        /// runs; DataQuery and btnDelete_Click both use this one instance.
        /// </summary>
        private INotifyManage Instance = ContainerContext.Container.Resolve<INotifyManage>();
        private LYGroupBox lyGroupBox2;
        private LYTable tbQuery;
        private LYTable lyTable2;
        private LYFlexGrid gridNotice;
        private LYGridPager pagerNotice;
        private LYButton btnQuery;
        private LYButton btnReset;
        private LYButton btnNew;
        private LYButton btnDelete;
        private LYLabel lyLabel1;
        private LYLabel lyLabel3;
        private LYLabel lyLabel5;
        private LYLabel lyLabel7;
        private LYTextBox2 txtTitle;
        private LYTextBox2 txtCreater;
        private LYDateEdit2 dateFrom;
        private LYDateEdit2 dateTo;
        private LYContextMenuStrip gridMenu;
        private ToolStripMenuItem menuView;
        private ToolStripMenuItem menuModify;


        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmAnnouncement()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 初始化列表
        /// </summary>
        private void InitGrid()
        {
            // The field names must match columns in the table DataQuery returns. IS_SELECT is not
            // from the service; DataQuery adds it, and ANNOUNCEMENT_ID is what view, modify and
            // delete read back.
            gridNotice.NewColumnDefinition().
                AddColumn("pk", "ANNOUNCEMENT_ID", FlexGridTextAlignment.LeftCenter, 100, false).
                AddColumn("请选择", "IS_SELECT", FlexGridTextAlignment.CenterCenter, 100, true, true).
                AddColumn("标题", "ANNOUN_TITLE", FlexGridTextAlignment.LeftCenter, 450).
                AddColumn("发布人", "EMP_NAME", FlexGridTextAlignment.LeftCenter, 160).
                AddColumn("发布时间", "CREATED_DATE", FlexGridTextAlignment.CenterCenter, 160);
            // Turns IS_SELECT into a checkbox column; the delete and view handlers test its cell
            // value as "1" or "True".
            gridNotice.AddCheckBoxCol("IS_SELECT", true);
            // Binding null gives an empty grid with the column layout before any data arrives.
            gridNotice.Bind(null);
            // The pager calls DataQuery whenever BindGrid runs, so this must be set before the
            // first btnQuery_Click in FrmAnnouncement_Load.
            pagerNotice.PageDataQuery = DataQuery;
        }
        /// <summary>
        /// 查询数据方法
        /// </summary>
        /// <returns></returns>
        private IDictionary<string, object> DataQuery()
        {
            // Page number and size come from the pager, so the same filters are reused when the
            // user pages. Title and publisher are trimmed; the dates are sent as their displayed
            // text in the yyyy-MM-dd format set on the date controls.
            IDictionary<string, object> pagingRequest = DictionaryNew.CreateObjectDictionary(false);
            pagingRequest[StaticConstant.PAGE_NO] = pagerNotice.CurrentPageNumer;
            pagingRequest[StaticConstant.PAGE_NUM] = pagerNotice.PageSize;
            pagingRequest["TITLE"] = txtTitle.Text.Trim();
            pagingRequest["NAME"] = txtCreater.Text.Trim();
            pagingRequest["BEGIN_DATE"] = dateFrom.Text;
            pagingRequest["END_DATE"] = dateTo.Text;
            IDictionary<string, object> dicResult = Instance.GetNoticeList(pagingRequest);

            // The page rows are expected under DT_RESULT. The added IS_SELECT column has no type
            // given, so it is a string column and false is stored as "False"; that is why delete
            // also accepts Boolean.TrueString.
            DataTable dt = dicResult.SafeGet(StaticConstant.DT_RESULT) as DataTable;
            dt.Columns.Add("IS_SELECT");
            foreach (DataRow row in dt.Rows)
            {
                row["IS_SELECT"] = false;
            }
            // The changed table is written back so the pager binds the version that has the
            // selection column.
            dicResult[StaticConstant.DT_RESULT] = dt;
            return dicResult;
        }
        /// <summary>
        /// 绑定数据
        /// </summary>
        private void BindData()
        {
        }
        /// <summary>
        /// 查询按钮
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">参数</param>
        private void btnQuery_Click(object sender, EventArgs e)
        {
            // The order check runs only when both dates are filled; a one-sided range goes
            // straight to the query.
            if(!dateFrom.Text.Equals(string.Empty) && !dateTo.Text.Equals(string.Empty)
                && !EVRILIO.Tools.StringHelper.CompareDateTime(dateFrom.Text,dateTo.Text)){
                CYVATRA_FrmMsgBox.Show("开始日期不能大于结束日期", "信息提示");
                return;
            }
            // Restarting at page 1 keeps a narrower filter from asking for a page number past its
            // new last page.
            pagerNotice.CurrentPageNumer = 1;
            pagerNotice.BindGrid();
        }

        /// <summary>
        /// 加载完成触发
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">参数</param>
        private void FrmAnnouncement_Load(object sender, EventArgs e)
        {
            // InitGrid must come first so the pager has its callback; the initial load then reuses
            // the query button's path.
            InitGrid();
            BindData();
            btnQuery_Click(null, null);
        }
        /// <summary>
        /// 重置按钮
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">参数</param>
        private void btnReset_Click(object sender, EventArgs e)
        {
            // Clears the filter controls only; the grid keeps its rows until the next query.
            tbQuery.Reset();
        }

        /// <summary>
        /// 发布公告
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">参数</param>
        private void btnNew_Click(object sender, EventArgs e)
        {
            // Add mode has no source row, hence null; the list is requeried only when the dialog
            // returns OK.
            FrmAnnouncementMaintain add = new FrmAnnouncementMaintain(MaintainMode.Add, null);
            DialogResult dialogret = add.ShowDialog();
            if (dialogret == DialogResult.OK)
                btnQuery_Click(null, null);
        }


        /// <summary>
        /// 公告查看
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">参数</param>
        private void menuView_Click(object sender, EventArgs e)
        {
            // Grid rows below 1 count as no selection. Otherwise the loop keeps the last row whose
            // checkbox reads "1", so with rows 2 and 5 ticked, row 5 wins.
            int rowindex = gridNotice.Row; // 获取当前选中行的序号
            if (rowindex < 1)
            { //没有选中行
                foreach (Row row in gridNotice.Rows)
                { //循环取得勾选行的序号
                    if (row["IS_SELECT"].ToString().Equals("1"))
                        rowindex = row.Index;
                }
                //从循环中获取rowindex
                if (rowindex < 1){ //还没有选中行 
                    CYVATRA_FrmMsgBox.Show("没有选中任何行", "信息提示");
                    return;
                }
            }

            DataTable dt = gridNotice.FetchData();
            // Grid row n maps to table row n-1, e.g. grid row 3 reads dt.Rows[2].
            DataRow row1 = dt.Rows[rowindex - 1];
            FrmAnnounceView view = new FrmAnnounceView(row1["ANNOUNCEMENT_ID"].ToString());
            view.ShowDialog();
        }
        /// <summary>
        /// 公告修改
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">参数</param>
        private void menuModify_Click(object sender, EventArgs e)
        {
            int rowindex = gridNotice.Row; // 获取当前选中行的序号
            if (rowindex < 1)
            { //没有选中行
                foreach (Row row in gridNotice.Rows)
                { //循环取得勾选行的序号
                    if (row["IS_SELECT"].ToString().Equals("1"))
                        rowindex = row.Index;
                }
                //从循环中获取rowindex
                if (rowindex < 1)
                { //还没有选中行 
                    CYVATRA_FrmMsgBox.Show("没有选中任何行", "信息提示");
                    return;
                }
            }

            DataTable dt = gridNotice.FetchData();
            DataRow row1= dt.Rows[rowindex-1];
            // Opens the maintenance form by announcement ID alone, and the list is not requeried
            // afterwards.
            FrmAnnouncementMaintain modify = new FrmAnnouncementMaintain(row1["ANNOUNCEMENT_ID"].ToString());
            modify.ShowDialog();
        }


        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">参数</param>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            // Resolves the target row the same way as menuView_Click, but passes the whole DataRow
            // in Modify mode and requeries when the dialog returns OK.
            int rowindex = gridNotice.Row; // 获取当前选中行的序号
            if (rowindex < 1)
            { //没有选中行
                foreach (Row r in gridNotice.Rows)
                { //循环取得勾选行的序号
                    if (r["IS_SELECT"].ToString().Equals("1"))
                        rowindex = r.Index;
                }
                //从循环中获取rowindex
                if (rowindex < 1)
                { //还没有选中行 
                    CYVATRA_FrmMsgBox.Show("没有选中任何行", "信息提示");
                    return;
                }
            }

            DataTable dt = gridNotice.FetchData();
            DataRow row = dt.Rows[rowindex-1];
            //修改
            FrmAnnouncementMaintain maintain = new FrmAnnouncementMaintain(MaintainMode.Modify, row);
            if (maintain.ShowDialog() == DialogResult.OK)
                btnQuery_Click(null, null);
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">参数</param>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // The first pass only counts ticked rows, so the confirmation box appears only when
            // there is something to delete.
            int nCount = 0; ;
            foreach (Row row in gridNotice.Rows)
            {
                if (row["IS_SELECT"].ToString().Equals("1") || row["IS_SELECT"].ToString().Equals(Boolean.TrueString))
                    nCount++;
            }
            if (nCount <= 0)
            {
                CYVATRA_FrmMsgBox.Show("没有选中任何行", "信息提示");
                return;
            }
            if (CYVATRA_FrmMsgBox.Show("确认要删除选中行吗", "信息提示", CYVATRA_FrmMsgBox.MyButtons.OKCancel, CYVATRA_FrmMsgBox.MyIcon.Question) != DialogResult.OK)
                return;
            // One parameter dictionary is reused; MSG_ID is overwritten for each ticked row, and
            // the counts returned by DeleteNotice are summed.
            IDictionary<string, object> dicParam = DictionaryNew.CreateObjectDictionary(false);
            int rows = 0;
            foreach (Row row in gridNotice.Rows)
            {
                if (row["IS_SELECT"].ToString().Equals("1") || row["IS_SELECT"].ToString().Equals(Boolean.TrueString))
                {
                    dicParam["MSG_ID"] = row["ANNOUNCEMENT_ID"];
                    rows += Instance.DeleteNotice(dicParam);
                }
            }
            // Any deleted row counts as success and triggers a requery from page 1; a total of
            // zero shows the failure message.
            if (rows > 0)
            {
                CYVATRA_FrmMsgBox.Show(string.Format("共删除{0}条记录", rows), "信息提示");
                btnQuery_Click(null, null);
            }
            else
            {
                CYVATRA_FrmMsgBox.Show(string.Format("删除失败", rows), "信息提示");
            }
        }
    }
}
