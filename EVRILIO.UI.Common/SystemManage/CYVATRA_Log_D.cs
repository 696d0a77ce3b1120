/*
 * Shows the detail log rows of one batch in a grid. A constructor stores the batch number and
 * other values. On load the grid's columns are declared, and then LoadMethod resolves the
 * operation-log service from the container, queries it by RUNNING_NO and binds the returned table.
 * With the parameterless constructor the batch number stays an empty string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using EVRILIO.Interface.Common.BaseData;
using VELTALIX.TEC.Framework.Component.Container;

namespace EVRILIO.UI.Common.SystemManage
{
    public partial class CYVATRA_Log_D : Form
    {
        #region 变量
        /// <summary>
        /// Batch number used as the RUNNING_NO filter in LoadMethod.
        /// </summary>
        private string no = string.Empty;
        private string bDate = string.Empty;
        private string eDate = string.Empty;
        private string lastTime = string.Empty;
        private string strContent = string.Empty;
        #endregion 变量

        #region 初始化窗体
        public CYVATRA_Log_D()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Stores the batch number, the date range, the last time and the content text passed in by
        /// the caller.
        /// </summary>
        public CYVATRA_Log_D(string strNo, string beginDate, string endDate,string lastTime,string content)
        {
            InitializeComponent();
            this.no = strNo;
            this.bDate = beginDate;
            this.eDate = endDate;
            this.lastTime = lastTime;
            this.strContent = content;
        }
        #endregion 初始化窗体

        #region 页面加载
        /// <summary>
        /// The columns must be declared before Bind is called, because the binding in this method
        /// runs last.
        /// </summary>
        private void CYVATRA_Log_D_Load(object sender, EventArgs e)
        {
            //定义 流水号 列
            lyFlexGrid1.NewColumnDefinition()
                .AddColumn("类别", "TYPE", VELTALIX.Framework.Controls.FlexGridTextAlignment.LeftCenter, 80, false, true, "")
                .AddColumn("批次号", "RUNNING_NO", VELTALIX.Framework.Controls.FlexGridTextAlignment.LeftCenter, 100, false, false, "")
                .AddColumn("开始时间", "EXEC_START_TIME", VELTALIX.Framework.Controls.FlexGridTextAlignment.LeftCenter, 135, false, true, "")
                .AddColumn("结束时间", "EXEC_END_TIME", VELTALIX.Framework.Controls.FlexGridTextAlignment.LeftCenter, 135, false, true, "")
                .AddColumn("执行时间(秒)", "EXEC_TIME", VELTALIX.Framework.Controls.FlexGridTextAlignment.LeftCenter, 90, false, true, "")
                .AddColumn("执行内容", "CONTENT", VELTALIX.Framework.Controls.FlexGridTextAlignment.LeftCenter, 200, false, true, "");

            lyFlexGrid1.Bind(LoadMethod());
        }
        #endregion 页面加载

        #region 得到数据DataTable
        private System.Data.DataTable LoadMethod()
        {
            IDictionary<string, string> strDic = new Dictionary<string, string>();
            // The filter holds a single entry, so the query is narrowed only by batch number.
            strDic["RUNNING_NO"] = no;
            IOperLog _IOperLog = ContainerContext.Container.Resolve<IOperLog>();
            IDictionary<string, object> obj = _IOperLog.GetOperDetailLog(strDic);
            // The service returns several results keyed by name, and the detail table is read from
            // the "执行详细信息" entry. A missing key or a value that is not a DataTable makes this line
            // throw.
            return (System.Data.DataTable)obj["执行详细信息"];
        }
        #endregion 得到数据DataTable
    }
}
