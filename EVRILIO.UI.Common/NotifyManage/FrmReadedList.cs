/*
 * Shows who has read one message: on Load the form defines three grid columns, sends the message
 * ID from its constructor to a notification service resolved from the container, and binds the
 * returned table to the grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using VELTALIX.Framework.Controls;
using EVRILIO.Interface.Common.NotifyManage;
using VELTALIX.TEC.Framework.Component.Container;

namespace EVRILIO.UI.Common.NotifyManage
{
    public partial class FrmReadedList : Form
    {
        /// <summary>
        /// Set only by the one-argument constructor and read once, in the Load handler.
        /// </summary>
        string msgID = String.Empty;

        public FrmReadedList()
        {
            InitializeComponent();
        }

        public FrmReadedList(string msg_ID)
        {
            InitializeComponent();
            msgID = msg_ID;
        }

        private void FrmReadedList_Load(object sender, EventArgs e)
        {

            // Columns are keyed by the result table's field names and defined before the data is
            // bound.
            this.lyFlexGrid1.NewColumnDefinition()
                         .AddColumn("员工姓名", "emp_name", FlexGridTextAlignment.Center, 100, false, true)
                         .AddColumn("专营店名称", "dlr_short_name", FlexGridTextAlignment.Center, 200, false, true)
                         .AddColumn("阅读时间", "last_updated_date", FlexGridTextAlignment.Center, 100, false, true);
            IDictionary<string, object> args = new Dictionary<string, object>();
            args["MSG_ID"] = msgID;

            // The service is resolved on each load, not kept in a field.
            INotifyManage manage = ContainerContext.Container.Resolve<INotifyManage>();
            DataTable dt = manage.GetReadedList(args);
            // A null result still calls Bind, passing null.
            if (dt != null)
            {
                lyFlexGrid1.Bind(dt);
            }
            else
            {
                lyFlexGrid1.Bind(null);
            }

        }
    }
}
