/*
 * Shows cache server status in a read-only grid. On load it resolves ICacheManage from the
 * container, binds the table returned by GetServerStatus, turns off editing and sizes the columns.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using EVRILIO.Interface.Common;
using VELTALIX.TEC.Framework.Component.Container;

namespace EVRILIO.UI.Common.CacheManage
{
    /// <summary>
    /// 缓存使用状况统计
    /// </summary>
    public partial class FrmCacheStats : CYVATRA_BaseForm
    {
        public FrmCacheStats()
        {
            InitializeComponent();
        }

        private void FrmCacheStats_Load(object sender, EventArgs e)
        {
            // Any exception while loading is caught here, so the form still opens with an empty
            // grid.
            try
            {
                DataTable dt = new DataTable();
                //表格
                ICacheManage bllServer = ContainerContext.Container.Resolve<ICacheManage>();
                dt = bllServer.GetServerStatus();

                dataGridViewX1.DataSource = dt;
                dataGridViewX1.AllowEditing = false;
                dataGridViewX1.AutoSizeCols(20);
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
            catch
            {
            }
        }
    }
}
