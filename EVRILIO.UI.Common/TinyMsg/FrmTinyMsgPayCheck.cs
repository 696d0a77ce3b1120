/*
 * Drives a WinForms screen for checking payment records and pushing chosen records to a sync
 * service. On load the two drop-downs are filled, the filter fields get their defaults and the
 * grid columns are defined, and then an optional preset business number starts a query at once.
 * Queries go through the grid pager, which calls PageDataQuery; that method stores the filters it
 * built in QueryParams. Export reuses those stored filters with paging off, so it fetches every
 * row of the last query rather than reading the fields again. Sync sends the ticked pending or
 * failed rows with the dealer and client network details, and re-queries after success.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1List;
using VELTALIX.Framework.Controls;
using EVRILIO.Interface.Common;
using EVRILIO.Interface.Common.TinyMsg;
using EVRILIO.Tools;
using VELTALIX.TEC.Framework;
using System.Collections;
using System.Diagnostics;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using System.IO;
using System.Management;
using TEC = VELTALIX.TEC;
using BorderStyle = NPOI.SS.UserModel.BorderStyle;
using HorizontalAlignment = NPOI.SS.UserModel.HorizontalAlignment;

namespace EVRILIO.UI.Common.TinyMsg
{
    /// <summary>
    /// 微信支付核查-文件名：FrmTinyMsgPayCheck.cs
    ///  功能描述： 实现微信支付核查功能的用户界面端
    /// </summary>
    public partial class FrmTinyMsgPayCheck : CYVATRA_BaseForm
    {
        /// <summary>
        /// Cached service instance; it stays null until the iTinyMsgPayCheck getter first runs.
        /// </summary>
        private ITinyMsgPayCheck _TinyMsgPayCheck = null;
        /// <summary>
        /// Resolves the service by the name "ITinyMsgPayCheck" from the framework container on
        /// first access and then returns the same cached object on every later call.
        /// </summary>
        private ITinyMsgPayCheck iTinyMsgPayCheck
        {
            get
            {
                if (_TinyMsgPayCheck == null) _TinyMsgPayCheck = TEC.Framework.Component.Container.ContainerContext.Container.Resolve<ITinyMsgPayCheck>("ITinyMsgPayCheck");
                return _TinyMsgPayCheck;
            }
        }

        public FrmTinyMsgPayCheck()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Holds the filters of the last paged query, since PageDataQuery replaces it on each call;
        /// OutPutBtn_Click reads it, so export follows the last query, not what is in the filter
        /// fields now.
        /// </summary>
        IDictionary<string, string> QueryParams = new Dictionary<string, string>();
        /// <summary>
        /// 页面加载事件
        /// </summary>
        public string SELE_ORDER_CODE = string.Empty;
        /// <summary>
        /// Runs once when the form loads. Set SELE_ORDER_CODE before the form is shown to open it
        /// already filtered to one business number and queried.
        /// </summary>
        private void FrmTinyMsgPayCheck_Load(object sender, EventArgs e)
        {
            LookupValueHelper lvh = new LookupValueHelper();
            // The pay-state list is built locally with codes 0, 1 and 2, the same codes that the
            // sync filter and the grid's STATUS checks compare against.
            DataTable dts = CreateComBoxDataSource();
            IDictionary<string, string> queryParams = new Dictionary<string, string>();
            IDictionary<string, object> resultParams = iTinyMsgPayCheck.GetComBoxDataSource(queryParams);
            BindCombox(COM_PAYSTATE, dts, "CODE", "NAME", true, DDL_First_Item_Type.All, C1.Win.C1List.ComboStyleEnum.DropdownList);
            // Business types are bound only when the service answers RES_TYPE "0"; on any other
            // answer COM_BUSITYPE stays unbound and the form still loads.
            if (resultParams["RES_TYPE"].ToString() == "0")
            {
                DataTable dtBusiType = resultParams["BUSI_TYPE"] as DataTable;
                BindCombox(COM_BUSITYPE, dtBusiType, "CODE", "NAME", true, DDL_First_Item_Type.All, C1.Win.C1List.ComboStyleEnum.DropdownList);
            }
            // Defaults must be set and the grid columns defined before the preset query below,
            // because the query reads the filter controls and binds into those columns.
            FristLoad();
            SetGridTag();
            if (SELE_ORDER_CODE != string.Empty)
            {
                TXT_BUSICODE.Text = SELE_ORDER_CODE;
                QueryBtn_Click(null,null);
            }
        }

        /// <summary>
        /// 查询按钮点击事件
        /// </summary>
        private void QueryBtn_Click(object sender, EventArgs e)
        {
            // Each new query starts again from page 1 so a page number left from an earlier search
            // can't point past the new result.
            this.lyGridPager1.CurrentPageNumer = 1;
            // Registers PageDataQuery as the pager's data callback before BindGrid, so the pager
            // has a source to fetch rows from.
            this.lyGridPager1.PageDataQuery = new PageDataQueryHandler(PageDataQuery);
            this.lyGridPager1.BindGrid();
            // Sorting is turned off after binding, so rows keep the order the paged result
            // returns.
            this.lyFlexGrid_PayList.AllowSorting = AllowSortingEnum.None;
        }

        /// <summary>
        /// 重置按钮点击事件
        /// </summary>
        private void ResetBtn_Click(object sender, EventArgs e)
        {
            // Restores the default filters and empties the grid; QueryParams is left as it was.
            FristLoad();
            lyFlexGrid_PayList.Bind(null);
        }

        /// <summary>
        /// Sends selected rows for re-sync. Rules: the grid must hold rows, at least one must be
        /// ticked, and only ticked rows with STATUS 0 or 2 are sent, so if every ticked row has
        /// STATUS 1 the user gets a message and nothing is sent.
        /// </summary>
        private void BTN_REFURBISH_Click(object sender, EventArgs e)
        {
            try
            {
                DataTable dt = this.lyFlexGrid_PayList.FetchData();
                if(dt.Rows.Count > 0)
                {
                    // ISCHECK is compared as the string '1', so the tick column's values must be
                    // stored in that form for the selection to count.
                    if (dt.Select("ISCHECK = '1'").Length == 0)
                    {
                        CYVATRA_FrmMsgBox.Show("请至少选择一条数据再进行同步！", "信息提示");
                        return;
                    }
                    // The rows sent are the ticked ones with STATUS 0 (pending) or 2 (failed). Status 1
                    // (paid) is never sent.
                    DataRow[] dra = dt.Select("ISCHECK = '1' AND (STATUS = '0' OR STATUS='2')");
                    if (dra.Length == 0)
                    {
                        CYVATRA_FrmMsgBox.Show("已支付成功的数据无法继续同步！", "信息提示");
                        return;
                    }
                    // Clone copies only the schema, so dtReq gets the same columns with no rows
                    // and is filled with just the chosen rows below.
                    DataTable dtReq = dt.Clone();
                    foreach (DataRow dr in dra)
                    {
                        ObjectExtentions.CopyTo(dr, dtReq);
                    }
                    IDictionary<string, object> reqParam = new Dictionary<string, object>();
                    IDictionary<string, string> tmpParam = new Dictionary<string, string>();
                    tmpParam["DLR_CODE"] = UserBusiInfo.DLR_CODE;
                    tmpParam["DLR_ID"] = UserBusiInfo.DLR_ID;
                    // IP and MAC come from the first IP-enabled network adapter; either one can be
                    // "" or "unknow" when none is found or the lookup throws.
                    tmpParam["CLIENT_IP"] = GetIPAddress();
                    tmpParam["CLIENT_MAC"] = GetMacAddress();
                    reqParam["Datas"] = dtReq;
                    reqParam["Param"] = tmpParam;
                    IDictionary<string, object> resDic = iTinyMsgPayCheck.RefurbishMsgPayDataInfo(reqParam);
                    // A MSG_TYPE other than "0" is handled as success and triggers a fresh query
                    // from page 1 so the grid shows updated statuses; "0" shows the service's MSG
                    // text instead.
                    if (resDic["MSG_TYPE"].ToString() != "0")
                    {
                        CYVATRA_FrmMsgBox.Show("同步成功！", "信息提示");
                        QueryBtn_Click(null, null);
                    }
                    else
                    {
                        CYVATRA_FrmMsgBox.Show(resDic["MSG"].ToString(), "信息提示");
                    }
                }
                else
                {
                    CYVATRA_FrmMsgBox.Show("请先查询数据！", "信息提示");
                }
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.Show("同步失败！原因如下：" + ex.Message.ToString(), "信息提示");
            }
        }

        /// <summary>
        /// Restores the default filter state. Users with ORG_TYPE "1" may pick any dealer and can't
        /// sync. All other users are fixed to their own dealer, and the dealer picker stays
        /// read-only.
        /// </summary>
        private void FristLoad()
        {
            if (UserBusiInfo.ORG_TYPE == "1")
            {
                this.SelectDlr.ReadOnly = false;
                this.SelectDlr.Value = "";
                this.SelectDlr.Text = "";
                this.BTN_REFURBISH.Enabled = false;
            }
            else
            {
                this.SelectDlr.ReadOnly = true;
                this.SelectDlr.Value = UserBusiInfo.DLR_ID;
                this.SelectDlr.Text = UserBusiInfo.DLR_NAME;
            }
            // The default date window runs from one month before today to today, as text in
            // yyyy-MM-dd form that GetQueryParams parses back.
            SaleDateBegin.Text = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd");
            SaleDateEnd.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
            TXT_BUSICODE.Text = string.Empty;
            TXT_SALEORDER.Text = string.Empty;
            TXT_CUST_NAME.Text = string.Empty;
            COM_BUSITYPE.SelectedValue = string.Empty;
            // Defaults the pay state to "0", the pending code in CreateComBoxDataSource, so a
            // fresh query lists pending payments.
            COM_PAYSTATE.SelectedValue = "0";
            txtPayAccount.Text = string.Empty;
            TXT_VIN.Text = string.Empty;
        }

        /// <summary>
        /// Exports every row of the last query to an .xls file. The grid must hold rows first, even
        /// though the data is fetched again from the service without paging.
        /// </summary>
        private void OutPutBtn_Click(object sender, System.EventArgs e)
        {
            if (this.lyFlexGrid_PayList.FetchData().Rows.Count < 1)
            {
                CYVATRA_FrmMsgBox.Show("请先查询数据！", "信息提示");
                return;
            }
            // IS_PAGE "0" asks for the full result instead of one page; the other filters are the
            // ones PageDataQuery stored.
            QueryParams["IS_PAGE"] = "0";
            IDictionary<string, object> result = _TinyMsgPayCheck.QueryMsgPayDataInfo(QueryParams);
            DataTable ExportData = null;
            // RES_TYPE "0" carries data in "DT"; "1" shows the service message; any other value
            // shows the raw exception text; both non-zero cases stop the export.
            if (result["RES_TYPE"].ToString() == "0")
            {
                ExportData = result["DT"] as DataTable;
            }
            else if (result["RES_TYPE"].ToString() == "1")
            {
                CYVATRA_FrmMsgBox.Show(result["MSG"].ToString(), "提示", CYVATRA_FrmMsgBox.MyButtons.OK);
                return;
            }
            else
            {
                CYVATRA_FrmMsgBox.Show(result[MessageType.原始异常信息].ToString(), "提示", CYVATRA_FrmMsgBox.MyButtons.OK);
                return;
            }
            if (ExportData != null && ExportData.Rows.Count > 0)
            {
                string removeName = string.Empty;
                // Each returned column that the grid also has is renamed to its grid caption,
                // which becomes the Excel header. Columns the grid does not define are queued for
                // removal.
                foreach (DataColumn dc in ExportData.Columns)
                {
                    if (lyFlexGrid_PayList.Cols.Contains(dc.ColumnName))
                    {
                        dc.ColumnName = lyFlexGrid_PayList.Cols[dc.ColumnName.ToString()].Caption.ToString();
                        continue;
                    }
                    else
                    {
                        removeName += dc.ColumnName + ",";
                    }
                }
                // The tick column and the hidden STATUS column are also dropped. They are named by
                // their captions because the loop above has already renamed them; STATUS's caption
                // is "STATUS".
                removeName += lyFlexGrid_PayList.Cols["ISCHECK"].Caption + ",STATUS,";
                // Cuts the trailing comma. For example "X,选择,STATUS," becomes "X,选择,STATUS", so
                // Split yields no empty name, which RemoveColmns would fail to find.
                removeName = removeName.Substring(0, removeName.Length - 1);
                //清理多余数据列
                RemoveColmns(ExportData, removeName.Split(','));
                string fileName = string.Empty;
                SaveFileDialog sfd = new SaveFileDialog();

                //设置文件类型 
                sfd.InitialDirectory = "c:\\";
                sfd.Filter = "文本文件|*.*|EXCEL|*.xls|所有文件|*.*";
                sfd.RestoreDirectory = true;
                //设置默认文件类型显示顺序 
                sfd.DefaultExt = "xls";
                sfd.FileName = "微信支付对账_" + string.Format("{0:yyyyMMddHHmmss}", DateTime.Now); ;
                // FilterIndex is 1-based, so 2 preselects the EXCEL (*.xls) entry of the filter.
                sfd.FilterIndex = 2;
                //点了保存按钮进入 
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    fileName = sfd.FileName;
                }
                // If the dialog is cancelled, fileName stays empty and the FileStream open inside
                // ExportExcelByPath throws; its catch returns false, so no file is written and no
                // prompt appears.
                if (ExportExcelByPath(ExportData, fileName))
                {
                    if (!String.IsNullOrEmpty(fileName))
                    {
                        if (CYVATRA_FrmMsgBox.Show("导出成功,是否打开导出文件?", "提示", CYVATRA_FrmMsgBox.MyButtons.OKCancel) == DialogResult.OK)
                        {
                            // Opens the saved file with the program the shell associates with its
                            // extension.
                            Process.Start(fileName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 分页查询事件
        /// </summary>
        private IDictionary<string, object> PageDataQuery()
        {
            // Builds the filters fresh from the controls on every page fetch and keeps them in
            // QueryParams for a later export.
            QueryParams = GetQueryParams();
            QueryParams["IS_PAGE"] = "1";
            // PAGE_NUM gets the page size and PAGE_NO the current page number; with a page size of
            // 20 and page 3, the service is asked for rows 41 to 60.
            QueryParams[StaticConstant.PAGE_NUM] = this.lyGridPager1.PageSize.ToString();
            QueryParams[StaticConstant.PAGE_NO] = this.lyGridPager1.CurrentPageNumer.ToString();
            IDictionary<string, object> resultParams = _TinyMsgPayCheck.QueryMsgPayDataInfo(QueryParams);
            // A return flag of "0" shows the user-facing message, but the result is still returned
            // to the pager.
            if (resultParams[MessageType.消息返回标记].ToString() == "0")
            {
                CYVATRA_FrmMsgBox.Show(resultParams[MessageType.用户提醒信息].ToString(), "提示", CYVATRA_FrmMsgBox.MyButtons.OK);
            }
            return resultParams;
        }

        /// <summary>
        /// 得到查询参数
        /// </summary>
        private IDictionary<string, string> GetQueryParams()
        {
            // Adds a key only when its control holds a value, so an empty field means that filter
            // is not applied.
            IDictionary<string, string> queryParams = new Dictionary<string, string>();
            //经销商过滤条件
            if (this.SelectDlr.Value != null && !string.IsNullOrEmpty(this.SelectDlr.Value.ToString()))
            {
                queryParams["DLR_ID"] = this.SelectDlr.Value.ToString();
            }
            if (!string.IsNullOrEmpty(this.TXT_BUSICODE.Text.Trim()))
            {
                queryParams["BUSI_NO"] = this.TXT_BUSICODE.Text.Trim();
            }
            if (!string.IsNullOrEmpty(this.TXT_SALEORDER.Text.Trim()))
            {
                queryParams["GRTHERING_ORDER"] = this.TXT_SALEORDER.Text.Trim();
            }
            if (!string.IsNullOrEmpty(this.TXT_CUST_NAME.Text.Trim()))
            {
                queryParams["CUST_NAME"] = this.TXT_CUST_NAME.Text.Trim();
            }
            // The combo values are read with ToString without a null check, so both drop-downs
            // need a bound, selected value when a query runs.
            if (!string.IsNullOrEmpty(COM_BUSITYPE.SelectedValue.ToString()))
            {
                queryParams["BUSI_TYPE"] = COM_BUSITYPE.SelectedValue.ToString();
            }
            //客户状态过滤条件
            if (!string.IsNullOrEmpty(this.COM_PAYSTATE.SelectedValue.ToString()))
            {
                queryParams["STATUS"] = this.COM_PAYSTATE.SelectedValue.ToString();
            }
            //客户数据来源过滤条件
            if (!string.IsNullOrEmpty(this.txtPayAccount.Text))
            {
                queryParams["PAY_ACCOUNT"] = this.txtPayAccount.Text.Trim();
            }
            if (!string.IsNullOrEmpty(this.SaleDateBegin.Text))
            {
                // Dates are parsed and rewritten as yyyy-MM-dd, so only the date part is sent;
                // text that DateTime.Parse can't read throws here.
                queryParams["BEGIN_TIME"] = DateTime.Parse(this.SaleDateBegin.Text.Trim()).ToString("yyyy-MM-dd");
            }
            if (!string.IsNullOrEmpty(this.SaleDateEnd.Text))
            {
                queryParams["END_TIME"] = DateTime.Parse(this.SaleDateEnd.Text.Trim()).ToString("yyyy-MM-dd");
            }
            if (!string.IsNullOrEmpty(this.TXT_VIN.Text))
            {
                queryParams["VIN"] = this.TXT_VIN.Text.Trim();
            }
            return queryParams;
        }

        /// <summary>
        /// 设置表格属性
        /// </summary>
        private void SetGridTag()
        {
            StringBuilder sb = new StringBuilder();
            // Column arguments are caption, field, alignment, width and two flags. Only ISCHECK is
            // editable, STATUS is the only hidden column, and it is kept so that sync filtering
            // and row locking can read the raw status code.
            FlexGridColumnDefinition def1 = this.lyFlexGrid_PayList.NewColumnDefinition().AddColumn("选择", "ISCHECK", FlexGridTextAlignment.MiddleLeft, 50, true, true, "");
            def1.AddColumn("序号", "ROWNUM", FlexGridTextAlignment.MiddleRight, 30, false, true, "").AddColumn("业务类型", "BUSI_TYPE", FlexGridTextAlignment.MiddleLeft, 120, false, true, "").AddColumn("业务单号", "BUSI_NO", FlexGridTextAlignment.MiddleLeft, 120, false, true, "")
                .AddColumn("当前支付状态", "STATUSCN", FlexGridTextAlignment.MiddleRight, 120, false, true, "").AddColumn("支付金额（元）", "AMOUNT", FlexGridTextAlignment.MiddleRight, 80, false, true, "").AddColumn("交易时间", "BEGIN_TIME", FlexGridTextAlignment.MiddleRight, 120, false, true, "").AddColumn("支付时间", "END_TIME", FlexGridTextAlignment.MiddleRight, 120, false, true, "").AddColumn("VIN码", "VIN", FlexGridTextAlignment.MiddleLeft, 120, false, true, "").AddColumn("车牌号", "CAR_NO", FlexGridTextAlignment.MiddleLeft, 100, false, true, "").AddColumn("客户姓名", "CUST_NAME", FlexGridTextAlignment.MiddleLeft, 80, false, true, "").AddColumn("联系电话", "PHONE", FlexGridTextAlignment.MiddleLeft, 80, false, true, "").AddColumn("支付描述", "CONTENT", FlexGridTextAlignment.MiddleLeft, 120, false, true, "").AddColumn("结算单号", "GATHERING_ORDER_CODE", FlexGridTextAlignment.MiddleLeft, 120, false, true, "")
                .AddColumn("专营店公众号", "WECHATNAME", FlexGridTextAlignment.MiddleRight, 100, false, true, "")
                .AddColumn("专营店编码", "DLR_CODE", FlexGridTextAlignment.MiddleRight, 80, false, true, "").AddColumn("专营店名称", "DLR_SHORT_NAME", FlexGridTextAlignment.MiddleRight, 120, false, true, "").AddColumn("STATUS", "STATUS", FlexGridTextAlignment.MiddleRight, 120, false, false, "");
            // Turns ISCHECK into a checkbox column, and the grid is then bound empty so the
            // columns show before any query.
            lyFlexGrid_PayList.AddCheckBoxCol("ISCHECK", true);
            this.lyFlexGrid_PayList.Bind(null);
        }

        /// <summary>
        /// Returns the fixed pay-state list: 0 pending, 1 paid, 2 failed.
        /// </summary>
        private DataTable CreateComBoxDataSource()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("CODE");
            dt.Columns.Add("NAME");
            DataRow dr = dt.NewRow();
            dr["CODE"] = "0";
            dr["NAME"] = "待支付";
            dt.Rows.Add(dr);
            DataRow dr2 = dt.NewRow();
            dr2["CODE"] = "1";
            dr2["NAME"] = "支付成功";
            dt.Rows.Add(dr2);
            DataRow dr3 = dt.NewRow();
            dr3["CODE"] = "2";
            dr3["NAME"] = "支付失败";
            dt.Rows.Add(dr3);
            return dt;
        }

        /// <summary>
        /// 检测指定目录是否被占用
        /// </summary>
        /// <param name="fullPath">目录的完全限定路径</param>
        /// <returns>如果返回为True表示目录正在被打开、返回False表示没被打开</returns>
        private bool IsFileOpened(string fullPath)
        {
            // Returns true only when the file exists and can't be opened for exclusive reading. A
            // missing file gives false.
            bool result = true;
            if (File.Exists(fullPath))
            {
                FileStream fileStream = null;
                try
                {
                    // FileShare.None fails if any other process has the file open, which is how an
                    // open file is detected.
                    fileStream = new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.None);
                    result = false;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
                finally
                {
                    // When the exclusive open works, the existing file is closed and deleted, so a
                    // file that is not in use is removed before export creates it again.
                    if (fileStream != null)
                    {
                        fileStream.Close();
                        File.Delete(fullPath);
                    }
                }
                return result;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 将DataTable数据按指定的全路径导出到Excel文件
        /// </summary>
        /// <param name="dt">数据集</param>
        /// <param name="fullPath">导出的文件全路径(完全限定路径)</param>
        /// <returns>导出成功返回True、导出失败返回False</returns>
        public bool ExportExcelByPath(DataTable dt, string fullPath)
        {
            // Flow: check the target is not open elsewhere, drop ROWNO, build the workbook, write
            // it to memory, then copy the bytes to disk. Any exception yields false.
            bool result = false;
            try
            {
                if (IsFileOpened(fullPath))
                {
                    CYVATRA_FrmMsgBox.Show("文件已经在另一个进程中打开,导出失败，请关闭文件后重新进行导出", "信息提示");
                    return false;
                }
                // FileMode.Create makes the file or truncates an existing one.
                using (FileStream fs = new FileStream(fullPath, FileMode.Create, FileAccess.Write))
                {
                    //将column名称替换成字段名称
                    dt = RemoveColumns(dt);
                    byte[] wbData = WriteToStream(GenerateData(dt, "微信支付对账表")).ToArray();
                    fs.Write(wbData, 0, wbData.Length);//写文件
                    fs.Flush();
                    wbData = null;
                }
                result = true;
            }
            catch
            {
                return result;
            }
            return result;
        }

        /// <summary>
        /// 将name属性替换成标签内容
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="dic"></param>
        /// <returns></returns>
        private DataTable RemoveColumns(System.Data.DataTable dt, IDictionary<string, string> dic = null)
        {
            // With a map, columns whose names are keys are renamed to the mapped labels and all
            // others are removed. With no map, as ExportExcelByPath calls it, only the ROWNO
            // column is dropped.
            if (dic != null)
            {
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    if (dic.ContainsKey(dt.Columns[i].ColumnName))
                    {
                        dt.Columns[i].ColumnName = dic[dt.Columns[i].ColumnName];
                    }
                    else
                    {//不存在，则移除该属性列
                        dt.Columns.Remove(dt.Columns[i].ColumnName);
                        // The step back keeps the index on the column that slid into slot i after
                        // the removal; without it the next column would be skipped.
                        i--;
                    }
                }
            }
            if (dt.Columns.Contains("ROWNO"))
            {
                dt.Columns.Remove("ROWNO");
            }
            return dt;
        }


        /// <summary>
        /// 生成Excel工作表
        /// </summary>
        /// <param name="table">包含数据的DataTable</param> 
        /// <param name="sheetName">String 工作表名称</param> 
        /// <returns></returns> 
        public HSSFWorkbook GenerateData(DataTable table, string sheetName)
        {
            //初始化HSSFWorkbook 
            HSSFWorkbook hssfworkbook = new HSSFWorkbook();
            //创建工作表  
            ISheet sheet = hssfworkbook.CreateSheet(sheetName);
            // Two shared styles, a bordered date format and a plain border style, are made once
            // and reused by every data cell, so the workbook does not gain a new style object per
            // cell.
            ICellStyle dateStyle = hssfworkbook.CreateCellStyle();
            IDataFormat format = hssfworkbook.CreateDataFormat();
            dateStyle.DataFormat = format.GetFormat("yyyy-mm-dd hh:MM:ss");
            dateStyle.BorderTop = BorderStyle.Thin;
            dateStyle.BorderBottom = BorderStyle.Thin;
            dateStyle.BorderLeft = BorderStyle.Thin;
            dateStyle.BorderRight = BorderStyle.Thin;
            ICellStyle format_border = hssfworkbook.CreateCellStyle();
            format_border.BorderTop = BorderStyle.Thin;
            format_border.BorderBottom = BorderStyle.Thin;
            format_border.BorderLeft = BorderStyle.Thin;
            format_border.BorderRight = BorderStyle.Thin;


            //设置每一列单元格宽度，给宽度赋值
            int[] arrColWidth = new int[table.Columns.Count];
            //计算每列标题的长度（以字节为单位）
            for (int i = 0; i < table.Columns.Count; i++)
            {
                // Widths are counted in code page 936 bytes, where each Chinese character takes
                // two bytes. A caption such as "业务单号" counts as 8, giving (8+1)*256 = 2304 width
                // units later.
                arrColWidth[i] = Encoding.GetEncoding(936).GetBytes(table.Columns[i].ColumnName.ToString()).Length;
            }
            //计算每列值的长度，遍历所有列
            for (int i = 0; i < table.Rows.Count; i++)
            {
                for (int j = 0; j < table.Columns.Count; j++)
                {
                    //求出中文，以字节为单位的长度
                    int intTemp = Encoding.GetEncoding(936).GetBytes(table.Rows[i][j].ToString()).Length;
                    if (intTemp > arrColWidth[j])
                    {
                        arrColWidth[j] = intTemp;
                    }
                }
            }

            // rowIndex is the next row number on the current sheet. When it reaches 65535, a new
            // sheet is started and counting restarts after its header row.
            int rowIndex = 0;
            int rowRetIndex = 0;
            int realRow = 65535;
            foreach (DataRow row in table.Rows)
            {
                // True for the first data row and each time a sheet is full; the branch writes a
                // header row at row 0 and sets the next data row to 1.
                if (rowIndex == realRow || rowIndex == 0)
                {
                    // Later sheets take the sheet name plus the current sheet count, so the second
                    // sheet is the base name followed by "1".
                    if (rowIndex != 0)
                    {
                        //由于excel2003单sheet页最多只能65535条数据，单sheet页超65535条会闪退的情况，现每超65535Row新增sheet
                        sheet = hssfworkbook.CreateSheet(sheetName + hssfworkbook.NumberOfSheets.ToString());
                    }
                    //创建第1行,设置样式
                    IRow sheetrow = sheet.CreateRow(0);
                    ICellStyle ztStyle = hssfworkbook.CreateCellStyle();
                    //设置表头样式
                    ztStyle.Alignment = HorizontalAlignment.Center;
                    ztStyle.BorderTop = BorderStyle.Thin;
                    ztStyle.BorderBottom = BorderStyle.Thin;
                    ztStyle.BorderLeft = BorderStyle.Thin;
                    ztStyle.BorderRight = BorderStyle.Thin;
                    //设置背景颜色
                    ztStyle.FillForegroundColor = (short)31;
                    ztStyle.FillPattern = FillPattern.SolidForeground;
                    IFont font = hssfworkbook.CreateFont();
                    font.FontHeightInPoints = (short)10;
                    font.FontName = "微软雅黑";
                    font.Boldweight = 700;
                    ztStyle.SetFont(font);
                    //循环设置表头
                    for (int i = 0; i < table.Columns.Count; i++)
                    {
                        sheetrow.CreateCell(i).SetCellValue(table.Columns[i].ColumnName.ToString());
                        sheetrow.GetCell(i).CellStyle = ztStyle;
                        // Widths over 30000 units are capped at 10000. A 150-byte column gives
                        // 151*256 = 38656, so it gets 10000; a 20-byte column gets 21*256 = 5376.
                        if ((arrColWidth[i] + 1) * 256 > 30000)
                        {
                            sheet.SetColumnWidth(i, 10000);
                        }
                        else
                        {
                            sheet.SetColumnWidth(i, (arrColWidth[i] + 1) * 256);
                        }
                    }
                    // Data rows on the new sheet start at row 1, below the header row.
                    rowIndex = 1;
                }
                IRow rows = sheet.CreateRow(rowIndex);
                for (int i = 0; i < table.Columns.Count; i++)
                {
                    ICell cell = rows.CreateCell(i);

                    string result = row[table.Columns[i].ColumnName.ToString()].ToString();
                    // The Excel cell type follows the DataColumn type: dates get the date style,
                    // integer and decimal types become numbers, booleans become 是 or 否, and
                    // unlisted types become empty text.
                    switch (table.Columns[i].DataType.ToString())
                    {
                        case "System.String"://字符串类型 
                            if (result.ToUpper() == "TRUE")
                            {
                                cell.SetCellValue("是");
                            }
                            else if (result.ToUpper() == "FALSE")
                            {
                                cell.SetCellValue("否");
                            }
                            cell.SetCellValue(result);
                            cell.CellStyle = format_border;
                            break;
                        case "System.DateTime"://日期类型 
                            DateTime dateV;
                            // A value that does not parse leaves dateV at DateTime's default with
                            // year 1, and the check below writes an empty cell in that case.
                            DateTime.TryParse(result, out dateV);
                            //格式化显示 
                            if (dateV.Year != 1)
                            {
                                cell.SetCellValue(dateV);
                                cell.CellStyle = dateStyle;//格式化显示 
                            }
                            else
                            {
                                cell.SetCellValue("");
                                cell.CellStyle = format_border;
                            }

                            break;
                        case "System.Boolean"://布尔型 
                            bool boolV = false;
                            bool.TryParse(result, out boolV);
                            if (boolV == true)
                            {
                                cell.SetCellValue("是");
                            }
                            else
                            {
                                cell.SetCellValue("否");
                            }
                            cell.CellStyle = format_border;
                            break;
                        case "System.Int16"://整型 
                        case "System.Int32":
                        case "System.Int64":
                        case "System.Byte":
                            // Int16, Int32, Int64 and Byte columns go through int.TryParse, and a
                            // value that does not parse gives 0.
                            int intV = 0;
                            int.TryParse(result, out intV);
                            cell.SetCellValue((double)intV);
                            cell.CellStyle = format_border;
                            break;
                        case "System.Decimal"://浮点型 
                        case "System.Double":
                            double doubV = 0;
                            double.TryParse(result, out doubV);
                            cell.SetCellValue(doubV);
                            cell.CellStyle = format_border;
                            break;
                        case "System.DBNull"://空值处理 
                            cell.SetCellValue("");
                            cell.CellStyle = format_border;
                            break;
                        default:
                            cell.SetCellValue("");
                            cell.CellStyle = format_border;
                            break;
                    }
                    //判断表格中列宽已经设置的值，设置列宽值   
                    if ((arrColWidth[i] + 1) * 256 > 30000)
                    {
                        sheet.SetColumnWidth(i, 10000);
                    }
                }
                // Moves to the next row; when the counter reaches 65535, the check at the top
                // starts a new sheet.
                rowIndex++;
            }
            return hssfworkbook;
        }

        /// <summary>
        /// Serializes the workbook into a new MemoryStream; the caller turns it into a byte array.
        /// </summary>
        private MemoryStream WriteToStream(HSSFWorkbook hssfworkbook)
        {
            //将excel文件内容写入内存流
            MemoryStream memoryStream = new MemoryStream();
            hssfworkbook.Write(memoryStream);
            return memoryStream;
        }

        /// <summary>
        /// 移除DataTable中不需要的列
        /// </summary>
        /// <param name="dt">要移除列的DataTable</param>
        /// <param name="columnNames">要删除的列名，不区分大小写</param>
        public void RemoveColmns(DataTable dt, string[] columnNames)
        {
            // A null table, a null list or an empty list does nothing.
            if (dt == null || columnNames == null || columnNames.Length == 0)
            {
                return;
            }

            foreach (string item in columnNames)
            {
                // Names are removed one by one, and each must exist, since
                // DataColumnCollection.Remove throws ArgumentException for a name it doesn't hold.
                dt.Columns.Remove(item);
            }
        }


        /// <summary>
        /// 获取本机Mac地址
        /// </summary>
        /// <returns></returns>
        public string GetMacAddress()
        {
            // Uses WMI to walk the network adapter configurations and returns the MAC of the first
            // IP-enabled one. It returns "" when none is enabled and "unknow" when the WMI query
            // throws.
            try
            {
                string macAddress = "";
                ManagementClass mc;
                mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc2 = mc.GetInstances();
                foreach (ManagementObject mo in moc2)
                {
                    if ((bool)mo["IPEnabled"] == true)
                    {
                        macAddress = mo["MacAddress"].ToString();
                        break;
                    }
                }
                moc2 = null;
                mc = null;
                return macAddress;
            }
            catch
            {
                return "unknow";
            }
            finally
            {
            }
        }
        /// <summary>
        /// Returns the first entry of the IpAddress array of the first IP-enabled adapter, with the
        /// same "" and "unknow" results as GetMacAddress.
        /// </summary>
        public string GetIPAddress()
        {
            try
            {
                string IPAddress = "";
                System.Management.ManagementClass mc;
                mc = new System.Management.ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc2 = mc.GetInstances();
                foreach (ManagementObject mo in moc2)
                {
                    if ((bool)mo["IPEnabled"] == true)
                    {
                        Array ar;
                        // IpAddress is an array; element 0 is taken, and an empty array throws,
                        // which the catch turns into "unknow".
                        ar = (Array)(mo.Properties["IpAddress"].Value);
                        IPAddress = ar.GetValue(0).ToString();
                        break;
                    }
                }
                moc2 = null;
                mc = null;
                return IPAddress;
            }
            catch
            {
                return "unknow";
            }
            finally
            {
            }
        }


        /// <summary>
        /// 客户明细表格数据源发生变化事件：解决已支付成功的数据无法再编辑的BUG
        /// </summary>
        private void lyFlexGrid_PayList_DataSourceChanged(object sender, EventArgs e)
        {
            // Starts at 1 because row 0 is the header row. Every row with STATUS "1" is made
            // read-only and its tick is cleared, so paid rows can't be selected for sync.
            for(int i = 1;i< lyFlexGrid_PayList.Rows.Count;i++)
            {
                if (this.lyFlexGrid_PayList.Rows[i]["STATUS"].ToString() == "1")
                {
                    this.lyFlexGrid_PayList.Rows[i].AllowEditing = false;
                    this.lyFlexGrid_PayList.Rows[i]["ISCHECK"] = DBNull.Value;
                }
            }
            // If any paid row is present, the header row is made read-only too; otherwise it
            // becomes editable again, so each rebind sets it afresh.
            DataTable dt = this.lyFlexGrid_PayList.FetchData();
            if(dt.Select("STATUS='1'").Length > 0)
            {
                this.lyFlexGrid_PayList.Rows[0].AllowEditing = false;
            }
            else
            {
                this.lyFlexGrid_PayList.Rows[0].AllowEditing = true;
            }
        }
    }
}
