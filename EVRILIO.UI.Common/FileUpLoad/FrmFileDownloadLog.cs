/*
 * Shows file download log records page by page with filters. On load, InitGrid defines the grid
 * columns and sets GridQuery as the pager's PageDataQuery, then BindData fills the brand, module,
 * organisation type and server combo boxes from one InitFormInfo call. The query button checks the
 * date range and then calls the pager's BindGrid, and GridQuery collects the current filter values
 * with the page number and size and sends them to QueryDownloadLog. The service behind Instance is
 * resolved from the container on first use and then kept.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using VELTALIX.Framework.Controls;
using VELTALIX.TEC.Framework.Component;
using VELTALIX.TEC.Framework.Component.Container;
using VELTALIX.TEC.SysBasic;
using EVRILIO.Caching;
using EVRILIO.CacheData;
using EVRILIO.Tools;
using C1.Win.C1Input;
using System.Collections;
using System.Data;
using System.Diagnostics;
using VELTALIX.TEC.Framework.Common;
using EVRILIO.Interface.Common.FileUpLoad;
using UIHelper = EVRILIO.Tools.UIHelper;

namespace EVRILIO.UI.Common.FileUpLoad
{
    /// <summary>
    /// 下载日志
    /// </summary>
    public partial class FrmFileDownloadLog : CYVATRA_BaseForm
    {
        #region 变量
        /// <summary>
        /// Backing field for Instance; stays null until Instance is first read.
        /// </summary>
        private IFileUpLoadManage _instance = null;
        /// <summary>
        /// 实体类
        /// </summary>
        public IFileUpLoadManage Instance
        {
            get
            {
                // Resolves only on the first read, so every later read returns the same cached
                // object.
                if (this._instance == null)
                {
                    this._instance = ContainerContext.Container.Resolve<IFileUpLoadManage>();
                }

                return this._instance;
            }
        }
        #endregion
        public FrmFileDownloadLog()
        {
            InitializeComponent();
        }



        #region 初始化相关
        /// <summary>
        /// Column order here sets the grid's column order; each second argument is the field name
        /// the grid reads from the result rows.
        /// </summary>
        private void InitGrid()
        {
            this.grid_log.NewColumnDefinition()
                .AddColumn("品牌名称", "BRAND_NAME", FlexGridTextAlignment.Center, 100, false)
                .AddColumn("组织类型", "ORG_TYPE_NAME", FlexGridTextAlignment.Near, 60, false)
                .AddColumn("相关模块", "MODULE_NAME", FlexGridTextAlignment.Near, 60, false)
                .AddColumn("文件服务器名称", "SERVER_NAME", FlexGridTextAlignment.Near, 100, false)
                .AddColumn("服务器地址", "SERVER_ADDR", FlexGridTextAlignment.Near, 100, false)
                .AddColumn("关联单号", "LINK_CODE", FlexGridTextAlignment.Near, 100, false)
                .AddColumn("场景编码", "SCENE_CODE", FlexGridTextAlignment.Near, 100, false)
                .AddColumn("场景名称", "SCENE_NAME", FlexGridTextAlignment.Near, 100, false)
                .AddColumn("文件路径", "FILE_SRC", FlexGridTextAlignment.Near, 100, false)
                .AddColumn("文件名", "FILE_NAME", FlexGridTextAlignment.Near, 100, false)
                .AddColumn("上传时间", "UPLOAD_TIME", FlexGridTextAlignment.Near, 100, false)
                 .AddColumn("下载时间", "DOWNLOAD_TIME", FlexGridTextAlignment.Near, 100, false)
                .AddColumn("下载人（ID）", "DOWNLOAD_USER_ID", FlexGridTextAlignment.Near, 100, false, false)
                .AddColumn("下载人", "DOWNLOAD_USER_NAME", FlexGridTextAlignment.Near, 100, false);
            // Binds with no data so the grid shows its columns and no rows until the first query.
            this.grid_log.Bind(null);
            // Hands the pager the method it calls for page data; this must be set before
            // btn_query_Click calls BindGrid.
            this.grid_pager.PageDataQuery = GridQuery;
        }
        /// <summary>
        /// Reads the controls on every call, so filters changed between page moves apply to the
        /// next page fetched.
        /// </summary>
        private IDictionary<string, object> GridQuery()
        {
            IDictionary<string, object> dic = UIHelper.DictionaryNew.CreateObjectDictionary(false);
            dic["BRAND_CODE"] = this.com_brand.SelectedValue;
            dic["SCENE_ORG_TYPE"] = this.com_org_type.SelectedValue;
            dic["MODULE_ID"] = this.com_module.SelectedValue;
            dic["SERVER_ID"] = this.com_server.SelectedValue;
            dic["SCENE_CODE"] = this.txt_scene_code.Text.Trim();
            dic["SCENE_NAME"] = this.txt_scene_name.Text.Trim();
            // The dates go as text; dt_from and dt_to use the custom format yyyy-MM-dd, and an
            // empty box sends an empty string.
            dic["DATE_FROM"] = this.dt_from.Text.Trim();
            dic["DATE_TO"] = this.dt_to.Text.Trim();
            dic["LINK_CODE"] = this.txt_link_code.Text.Trim();

            // The page number and page size come from the pager's current state, so the same
            // filters return different rows per page.
            dic[StaticConstant.PAGE_NO] = this.grid_pager.CurrentPageNumer;
            dic[StaticConstant.PAGE_NUM] = this.grid_pager.PageSize;

            return this.Instance.QueryDownloadLog(dic);
        }
        #endregion
        #region 数据操作

        /// <summary>
        /// Resolves its own service object instead of using Instance, and sends the form's GUID as
        /// the unique flag.
        /// </summary>
        private void BindData()
        {
            IDictionary<string, object> dic = UIHelper.DictionaryNew.CreateObjectDictionary(false);
            dic[StaticConstant.UNIQUE_FLAG] = this.form_GUID;
            IFileUpLoadManage instance = ContainerContext.Container.Resolve<IFileUpLoadManage>();
            IDictionary<string, object> res = instance.InitFormInfo(dic);
            Debug.Assert(res != null, "res 服务端对性能优化有没按规范返回相关的内容！");
            // Each lookup table comes from the result under a fixed key; a missing key or a value
            // that is not a DataTable makes the lookup or the cast throw.
            DataTable dataBrand = (DataTable)res["品牌信息"];
            DataTable dataModule = (DataTable)res["相关模块"];
            DataTable dataOrgType = (DataTable)res["组织类别"];
            DataTable dataServer = (DataTable)res["文件服务器"];
            
  
            // ValueMember and DisplayMember are set before each BindCombox call so the combo knows
            // which column holds the code and which the shown name.
            this.com_brand.ValueMember = "CAR_BRAND_CODE";
            this.com_brand.DisplayMember = "CAR_BRAND_CN";
            BindCombox(this.com_brand, dataBrand, true, "全部");
            this.com_module.ValueMember = "CODE";
            this.com_module.DisplayMember = "NAME";
            BindCombox(this.com_module, dataModule, true, "全部");

            this.com_org_type.ValueMember = "CODE";
            this.com_org_type.DisplayMember = "NAME";
            BindCombox(this.com_org_type, dataOrgType, true, "全部");
            this.com_server.ValueMember = "SERVER_M_ID";
            this.com_server.DisplayMember = "SERVER_M_NAME";
            BindCombox(this.com_server, dataServer, true, "全部");
        }
        #endregion
        #region 界面事件处理
        private void FrmFileDownloadLog_Load(object sender, EventArgs e)
        {
            // Grid setup runs before the combo boxes are filled.
            InitGrid();
            BindData();
            
        }
        private void btn_query_Click(object sender, EventArgs e)
        {
            string dtFrom = this.dt_from.Text.Trim();
            string dtTo = this.dt_to.Text.Trim();
            // The check runs only when both dates are filled; if either is empty the query goes
            // ahead with no range check.
            if (!String.Equals(dtFrom, String.Empty) && !String.Equals(dtTo, String.Empty))
            {
                // With a start one day after the end, Parse gives a later start, the message
                // shows, and no query is run.
                if (DateTime.Parse(dtFrom) > DateTime.Parse(dtTo))
                {
                    CYVATRA_FrmMsgBox.Show("开始日期不能大于结束日期", "信息提示", "");
                    return;
                }
            }
            this.grid_pager.BindGrid();
        }
        private void btn_reset_Click(object sender, EventArgs e)
        {
            this.group_query.Reset();
        }
        #endregion
    }
}
