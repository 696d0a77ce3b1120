/*
 * Lets the user filter uploaded attachment records, view them page by page in a grid, delete the
 * ticked rows from their FTP server and the database, and open a download dialog for the current
 * row. On load, the injected service returns lookup tables that fill the filter combos, the grid's
 * column layout is set from its Tag string, and PageQuery is handed to the pager as its data
 * callback. Query asks the pager to rebind. Delete works from the grid's fetched data and re-runs
 * the query at the end, whatever the outcome.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1Input;
using VELTALIX.Framework.Controls;
using EVRILIO.Interface.Common.FileUpLoad;
using EVRILIO.Tools;
using EVRILIO.Tools.UIHelper;
using VELTALIX.TEC.Framework.Component;
using VELTALIX.TEC.Framework.Component.Container;
using System.Text.RegularExpressions;

namespace EVRILIO.UI.Common.FileUpLoad
{
    /// <summary>
    /// 附件
    /// </summary>
    public partial class FrmFileUpLoadManage : CYVATRA_BaseForm
    {
        /// <summary>
        /// Resolved from the container when the form is constructed; load, paging and delete all go
        /// through this one service instance.
        /// </summary>
        private IFileUpLoadManage iFile = ContainerContext.Container.Resolve<IFileUpLoadManage>();//附件管理

        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmFileUpLoadManage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 窗体加载事件
        /// </summary>
        private void FrmFileUpLoadManage_Load(object sender, EventArgs e)
        {
            try
            {
                // The lookup request carries only the form's GUID; the service answers with a
                // dictionary of DataTables keyed by the Chinese captions read below.
                IDictionary<string, object> conditionDic = DictionaryNew.CreateObjectDictionary(false);
                conditionDic[StaticConstant.UNIQUE_FLAG] = form_GUID;
                IDictionary<string, object> dicAll = iFile.InitFormInfo(conditionDic);

                DataTable CAR_BRAND_CODE = (DataTable)dicAll["品牌信息"]; //品牌
                DataTable ENABLE_FLAG = (DataTable)dicAll["是否启用"];//是否启用

                DataTable LINK_MODULE = (DataTable)dicAll["相关模块"];//相关模块
                DataTable ORG_TYPE = (DataTable)dicAll["组织类别"];//组织类别
                DataTable SERVER_M_NAME = (DataTable)dicAll["文件服务器"];//文件服务器


                // ValueMember is the column whose value PageQuery later sends as the filter;
                // DisplayMember is the text the user sees, so both names must exist in the lookup
                // table.
                comb_CAR_BRAND_CODE.ValueMember = "CAR_BRAND_CODE";
                comb_CAR_BRAND_CODE.DisplayMember = "CAR_BRAND_CN";
                BindCombox(comb_CAR_BRAND_CODE, CAR_BRAND_CODE, true, "全部");

                comb_IS_ENABLE.ValueMember = "CODE";
                comb_IS_ENABLE.DisplayMember = "NAME";
                BindCombox(comb_IS_ENABLE, ENABLE_FLAG, true, "全部");


                comb_LINK_MODULE.ValueMember = "CODE";
                comb_LINK_MODULE.DisplayMember = "NAME";
                BindCombox(comb_LINK_MODULE, LINK_MODULE, true, "全部");


                comb_ORG_TYPE.ValueMember = "CODE";
                comb_ORG_TYPE.DisplayMember = "NAME";
                BindCombox(comb_ORG_TYPE, ORG_TYPE, true, "全部");

                comb_SERVER_M_ID.ValueMember = "SERVER_M_ID";
                comb_SERVER_M_ID.DisplayMember = "SERVER_M_NAME";
                BindCombox(comb_SERVER_M_ID, SERVER_M_NAME, true, "全部");


                // Each comma-separated entry has six colon-separated parts: caption, data column,
                // a flag that is true only for the selection column, alignment, width and a final
                // flag. IS_SELECTED is not returned by the service; PageQuery adds it.
                lyFlexGrid1.Tag = "选择:IS_SELECTED:true:center:40:true,品牌:CAR_BRAND_CN:false:left:100:true," +
                                  "组织类型:ORG_TYPE_NAME:false:left:60:true," +
                                  "相关模块:LINK_MODULE_NAME:false:left:80:true," +
                                  "文件服务器:SERVER_M_NAME:false:left:120:true," +
                                  "服务器地址:SERVER_M_IPADDR:false:left:120:true," +
                                  "关联业务单号:LINK_CODE:false:left:100:true," +
                                  "场景编码:SCENE_CODE:false:left:100:true," +
                                  "场景名称:SCENE_NAME:false:left:100:true," +
                                  "文件路径:FILE_SRC:false:left:100:true," +
                                  "上传文件名:AT_FILE_NAME:false:left:100:true," +
                                  "上传时间:UPLOAD_TIME:false:left:100:true," +
                                  "是否启用:ENABLE_NAME:false:left:80:true";
                // Binding null shows an empty grid until the first query.
                lyFlexGrid1.Bind(null);
                lyGridPager1.PageDataQuery = PageQuery;
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.ShowException(ex);
            }
        }

        /// <summary>
        /// 查询方法
        /// </summary>
        /// <returns></returns>
        private IDictionary<string, object> PageQuery()
        {
            // Date boxes are sent as their trimmed text, so an empty box sends an empty string
            // rather than a date.
            IDictionary<string, object> conditionDic = DictionaryNew.CreateObjectDictionary(false);
            // The paging request is tagged with the Query button's GUID, while the load request
            // used the form's GUID.
            conditionDic[StaticConstant.UNIQUE_FLAG] = btn_Query.Guid;
            conditionDic["CAR_BRAND_CODE"] = comb_CAR_BRAND_CODE.SelectedValue.ToString();//品牌
            conditionDic["Q_ORG_TYPE"] = comb_ORG_TYPE.SelectedValue.ToString();//组织类型
            conditionDic["LINK_MODULE"] = comb_LINK_MODULE.SelectedValue.ToString();//相关模块
            conditionDic["SERVER_M_ID"] = comb_SERVER_M_ID.SelectedValue.ToString();//文件服务器
            conditionDic["SCENE_CODE"] = txt_SCENE_CODE.Text.Trim();//场景编码
            conditionDic["SCENE_NAME"] = txt_SCENE_NAME.Text.Trim();//场景名称
            conditionDic["STARTTIME"] = date_STARTTIME.Text.Trim();//上传开始时间
            conditionDic["ENDTIME"] = date_ENDTIME.Text.Trim();//上传结束时间
            conditionDic["LINK_CODE"] = txt_LINK_CODE.Text.Trim();//关联业务单号
            conditionDic["IS_ENABLE"] = comb_IS_ENABLE.SelectedValue.ToString();//是否启用

            // Page number and page size come from the pager, so paging controls and Query share
            // this one method.
            conditionDic[StaticConstant.PAGE_NO] = lyGridPager1.CurrentPageNumer;
            conditionDic[StaticConstant.PAGE_NUM] = lyGridPager1.PageSize;

            IDictionary<string, object> dic = iFile.QueryInfoByPage(conditionDic);
            DataTable dtResult = (DataTable)dic[StaticConstant.DT_RESULT];
            // The rows the delete works on are those ticked in this column.
            dtResult.Columns.Add("IS_SELECTED", typeof(bool));
            // Every row starts unticked; without this the cells would hold DBNull, whose text is
            // empty and so would also read as unticked in delete.
            foreach (DataRow row in dtResult.Rows) row["IS_SELECTED"] = false;
            dic[StaticConstant.DT_RESULT] = dtResult;
            return dic;
        }
        /// <summary>
        /// 查询事件
        /// </summary>
        private void btn_Query_Click(object sender, EventArgs e)
        {
            try
            {
                // Same layout string as at load; a column change must be made in both places.
                lyFlexGrid1.Tag = "选择:IS_SELECTED:true:center:40:true,品牌:CAR_BRAND_CN:false:left:100:true," +
                             "组织类型:ORG_TYPE_NAME:false:left:60:true," +
                             "相关模块:LINK_MODULE_NAME:false:left:80:true," +
                             "文件服务器:SERVER_M_NAME:false:left:120:true," +
                             "服务器地址:SERVER_M_IPADDR:false:left:120:true," +
                             "关联业务单号:LINK_CODE:false:left:100:true," +
                             "场景编码:SCENE_CODE:false:left:100:true," +
                             "场景名称:SCENE_NAME:false:left:100:true," +
                             "文件路径:FILE_SRC:false:left:100:true," +
                             "上传文件名:AT_FILE_NAME:false:left:100:true," +
                             "上传时间:UPLOAD_TIME:false:left:100:true," +
                             "是否启用:ENABLE_NAME:false:left:80:true";
                lyGridPager1.BindGrid();
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.ShowException(ex);
            }
        }
        /// <summary>
        /// 重置事件
        /// </summary>
        private void btn_Reset_Click(object sender, EventArgs e)
        {
            lyGroupBox1.Reset();
        }
        /// <summary>
        /// 新增事件
        /// </summary>
        private void btn_Add_Click(object sender, EventArgs e)
        {

            FrmFileUpLoadDetail frm = new FrmFileUpLoadDetail("1", "12345678", "scene_code_test");
            frm.Tag = "fromattmgr";
            frm.ShowDialog();
        }
        /// <summary>
        /// 删除事件
        /// </summary>
        private void comb_Delete_Click(object sender, EventArgs e)
        {
            // First pass only counts ticks so that the user is told to select something before
            // being asked to confirm. A row counts when its cell text is "True" in any case or
            // "1".
            int selCount = 0;
            foreach (DataRow item in lyFlexGrid1.FetchData().Rows)
            {
                if (string.Equals(item["IS_SELECTED"].ToString(), "True", StringComparison.CurrentCultureIgnoreCase) ||
                     string.Equals(item["IS_SELECTED"].ToString(), "1"))
                    selCount++;
            }
            if (selCount <= 0)
            {
                CYVATRA_FrmMsgBox.Show("请先选择要删除的数据", "信息提示", "");
                return;
            }
            // Any answer other than Yes ends the handler with nothing deleted.
            if (CYVATRA_FrmMsgBox.Show("确定要删除吗", "删除后将不可恢复", CYVATRA_FrmMsgBox.MyButtons.YesNo, CYVATRA_FrmMsgBox.MyIcon.Question, "") != DialogResult.Yes)
                return;
            DataTable dt = lyFlexGrid1.FetchData();
            int count = 0;//成功删除数量

            //遍历选中的行服务器的文件删除
            try
            {
            // Second pass repeats the same tick test and deletes each ticked row's file, then its
            // record.
            foreach (DataRow item in dt.Rows)
            {
                if (!string.Equals(item["IS_SELECTED"].ToString(), "True", StringComparison.CurrentCultureIgnoreCase) &&
                     !string.Equals(item["IS_SELECTED"].ToString(), "1"))
                    continue;



                string url = item["FILE_SRC"].ToString();

                Match match = Regex.Match(url, @"ftp://(.*?):(\d*?)/(.*)", RegexOptions.IgnoreCase);

                string ip = match.Groups[1].Value;
                int ipPort = Convert.ToInt32(match.Groups[2].Value);
                string path = match.Groups[3].Value;
                string fileName = item["AT_FILE_NAME"].ToString();


                // Credentials are read from each row, so rows on different servers each connect
                // with their own account.
                string userName = item["SERVER_M_USER"].ToString();
                string password = item["SERVER_M_PAWD"].ToString();

                try
                {
                    // A new connection is opened for every file and closed after its delete.
                    FileTransfer ftp = new FileTransfer(ip, path, userName, password, ipPort);
                    ftp.Delete(fileName);
                    ftp.DisConnect();
                }
                catch (Exception ex)
                {
                    // A missing file is tolerated so that the record of an already-removed file
                    // can still be deleted; any other FTP error is rethrown and stops the loop
                    // before the database delete.
                    if (!ex.Message.Contains("No such file")) throw;
                }
                //删除数据库
                IDictionary<string, object> conditionDic = DictionaryNew.CreateObjectDictionary(false);
                // UPLOAD_ID alone identifies the record to remove.
                conditionDic["UPLOAD_ID"] = item["UPLOAD_ID"]; //附件上传BIZ.ID 

                IDictionary<string, object> dic = iFile.DeleteFile(conditionDic);
                // A return flag other than "1" throws, so rows after this one are left undeleted.
                // Rows deleted before it stay deleted, and the success count is still shown.
                if (ObjectExtentions.SafeGet(dic, MessageType.消息返回标记).ToString() != "1") throw new Exception("删除失败");

                count++; //成功删除数量

            }
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.ShowException(ex);
            }
            // Shown after the catch, so a partial run still reports how many rows were removed
            // before the failure.
            if (count > 0)
                CYVATRA_FrmMsgBox.Show(string.Format("成功删除{0}条数据", count), "信息提示", "");
            // The grid is always refreshed, including after a failure, so it reflects what
            // actually remains.
            btn_Query_Click(null, null);

        }

        /// <summary>
        /// 下载事件
        /// </summary>
        private void lyButton1_Click(object sender, EventArgs e)
        {
            // Row is -1 when the grid has no current row; then nothing happens.
            if (lyFlexGrid1.Row != -1)
            {
                // The record is taken from the binding source's current item, so the grid's
                // DataSource must be a BindingSource over a DataView for these casts to succeed.
                DataRow dr = ((DataRowView)((BindingSource)lyFlexGrid1.DataSource).Current).Row;
                // The download dialog receives only brand code, link code and scene code, not the
                // file path.
                FrmFileDownload frm = new FrmFileDownload(dr["CAR_BRAND_CODE"].ToString(), dr["LINK_CODE"].ToString(), dr["SCENE_CODE"].ToString());

                frm.ShowDialog();
            }
        }
    }
}
