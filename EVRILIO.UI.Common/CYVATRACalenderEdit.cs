/*
 * Edits one calendar entry: the parameterized constructor fills the subject, description and
 * begin/end date fields, and the save button copies them into the public res fields and closes the
 * form. When the flag passed in is false, saving also writes the entry through an ISchedule
 * service resolved from the container. Callers read the res fields after the form closes.
 */
using VELTALIX.Framework.Controls;
using VELTALIX.TEC.Framework.Component.Container;
using EVRILIO.Tools;
using EVRILIO.Tools.UIHelper;
using EVRILIO.Interface.Common.BaseData;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EVRILIO.UI.Common
{
    public partial class CYVATRACalenderEdit : Form
    {
        public string resSubject = string.Empty;
        public string resContent = string.Empty;
        public DateTime resBegin = new DateTime();
        public DateTime resEnd = new DateTime();
        /// <summary>
        /// Defaults to true, so a form built with the parameterless constructor never writes to the
        /// schedule on save.
        /// </summary>
        bool flag = true;
        public CYVATRACalenderEdit()
        {
            InitializeComponent();
        }

        public CYVATRACalenderEdit(string subject, string strContent,DateTime dateBegin,DateTime dateEnd ,bool editFlag)
        {
            InitializeComponent();
            lyTextBox1.Text = subject;
            lyTextBox2.Text = strContent;
            lyDateEdit21.Value = dateBegin;
            lyDateEdit22.Value = dateEnd;
            this.flag = editFlag;
        }

        private void lyButton1_Click(object sender, EventArgs e)
        {
            this.resSubject = lyTextBox1.Text;
            this.resContent = lyTextBox2.Text;
            // These casts expect each date editor to hold a DateTime value.
            this.resBegin = (DateTime)lyDateEdit21.Value;
            this.resEnd = (DateTime)lyDateEdit22.Value;
            if (!flag)
            {
                //日历插入数据库
                IDictionary<string, string> dic = DictionaryNew.CreateStringDictionary(false);
                dic["Subject"] = this.resSubject;
                dic["DISCRIPTION"] = this.resContent;
                dic["COLOR"] = "Default";
                // Dates are passed as text in 24-hour form with seconds.
                dic["BEGIN_DATE"] = this.resBegin.ToString("yyyy-MM-dd HH:mm:ss");
                dic["END_DATE"] = this.resEnd.ToString("yyyy-MM-dd HH:mm:ss");
                ISchedule syn = ContainerContext.Container.Resolve<ISchedule>();
                syn.WriteSchdule(dic);
            }
            this.Close();
        }
    }
}
