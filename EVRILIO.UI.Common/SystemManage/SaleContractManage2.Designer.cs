using Framework = VELTALIX.Framework;
namespace EVRILIO.UI.Common.SystemManage
{
    public partial class SaleContractManage2 : CYVATRA_BaseForm
    {
        private System.Windows.Forms.GroupBox groupBox4;
        private VELTALIX.Framework.Controls.LYTable lyTable3;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox21;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox20;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox19;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox18;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox17;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox16;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox2;
        private VELTALIX.Framework.Controls.LYLabel lyLabel7;
        private VELTALIX.Framework.Controls.LYLabel lyLabel8;
        private VELTALIX.Framework.Controls.LYLabel lyLabel17;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox12;
        private VELTALIX.Framework.Controls.LYLabel lyLabel6;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox13;
        private VELTALIX.Framework.Controls.LYLabel lyLabel12;
        private VELTALIX.Framework.Controls.LYCombox lyCombox3;
        private VELTALIX.Framework.Controls.LYLabel lyLabel18;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox5;
        private VELTALIX.Framework.Controls.LYLabel lyLabel10;
        private VELTALIX.Framework.Controls.LYLabel lyLabel19;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox6;
        private VELTALIX.Framework.Controls.LYLabel lyLabel11;
        private VELTALIX.Framework.Controls.LYCombox lyCombox6;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox14;
        private VELTALIX.Framework.Controls.LYLabel lyLabel22;
        private VELTALIX.Framework.Controls.LYSelectWindow lySelectWindow1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel23;
        private VELTALIX.Framework.Controls.LYLabel lyLabel24;
        private VELTALIX.Framework.Controls.LYLabel lyLabel25;
        private VELTALIX.Framework.Controls.LYLabel lyLabel26;
        private VELTALIX.Framework.Controls.LYLabel lyLabel27;
        private VELTALIX.Framework.Controls.LYLabel lyLabel28;
        private VELTALIX.Framework.Controls.LYLabel lyLabel20;
        private VELTALIX.Framework.Controls.LYCombox lyCombox4;
        private VELTALIX.Framework.Controls.LYLabel lyLabel21;
        private VELTALIX.Framework.Controls.LYLabel lyLabel9;
        private VELTALIX.Framework.Controls.LYTextBox lyTextBox4;
        private VELTALIX.Framework.Controls.LYCombox lyCombox12;
        private VELTALIX.Framework.Controls.LYRadioButton lyRadioButton2;
        private VELTALIX.Framework.Controls.LYRadioButton lyRadioButton1;
        private VELTALIX.Framework.Controls.LYButton lyButton9;
        private VELTALIX.Framework.Controls.LYButton lyButton8;
        private VELTALIX.Framework.Controls.LYButton lyButton7;
        private VELTALIX.Framework.Controls.LYButton lyButton5;
        private VELTALIX.Framework.Controls.LYCombox lyCombox1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel1;
        private VELTALIX.Framework.Controls.LYLabel lyLabel2;
        private VELTALIX.Framework.Controls.LYCombox lyCombox2;
        private System.Windows.Forms.GroupBox groupBox1;
        private VELTALIX.Framework.Controls.LYTextBox Txt_Seach;
        private System.Windows.Forms.GroupBox groupBox2;
        private VELTALIX.Framework.Controls.LYRadioButton lyRadioButton3;
        private System.Windows.Forms.GroupBox groupBox5;
        private VELTALIX.Framework.Controls.LYTable lyTable1;
        private System.Windows.Forms.GroupBox groupBox7;
        private VELTALIX.Framework.Controls.LYFlexGrid lyFlexGrid1;
        private VELTALIX.Framework.Controls.LYButton lyButton1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private VELTALIX.Framework.Controls.LYTable lyTable2;
        private VELTALIX.Framework.Controls.LYTable lyTable5;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private VELTALIX.Framework.Controls.LYTable lyTable6;
        private VELTALIX.Framework.Controls.LYButton lyButton2;
        private VELTALIX.Framework.Controls.LYLabel lbMsg;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripButton toolStripButton3;
        private System.Windows.Forms.ToolStripButton toolStripButton4;
        private System.Windows.Forms.ToolStripButton toolStripButton5;
        private System.Windows.Forms.ToolStripButton toolStripButton6;
        private Framework.Controls.LYCombox lyCombox5;
        private Framework.Controls.LYFieldSet lyFieldSet1;
        private Framework.Controls.LYTable lyTable4;
        private Framework.Controls.LYCombox lyCombox7;
        private Framework.Controls.LYTextBox lyTextBox8;
        private Framework.Controls.LYLabel lyLabel5;
        private Framework.Controls.LYLabel lyLabel3;
        private Framework.Controls.LYLabel lyLabel16;
        private Framework.Controls.LYCombox lyCombox9;
        private Framework.Controls.LYCombox lyCombox10;
        private Framework.Controls.LYTextBox lyTextBox11;
        private Framework.Controls.LYCombox lyCombox11;
        private Framework.Controls.LYLabel lyLabel14;
        private Framework.Controls.LYLabel lyLabel13;
        private Framework.Controls.LYCombox lyCombox8;
        private Framework.Controls.LYTextBox lyTextBox9;
        private Framework.Controls.LYLabel lyLabel15;
        private Framework.Controls.LYTextBox lyTextBox10;
        private Framework.Controls.LYLabel lyLabel4;
        private Framework.Controls.LYLabel lyLabel29;
        private Framework.Controls.LYLabel lyLabel30;
        private Framework.Controls.LYLabel lyLabel31;
        private Framework.Controls.LYTextBox lyTextBox3;
        private Framework.Controls.LYTextBox lyTextBox7;
        private Framework.Controls.LYTextBox lyTextBox15;
        private Framework.Controls.LYTextBox lyTextBox22;
        private Framework.Controls.LYFieldSet lyFieldSet2;
        private Controls.DataHisRecordControl dataHisRecordControl1;
        private Framework.Controls.LYCheckBox lyCheckBox1;
        private Framework.Controls.LYDateEdit lyDateEdit1;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
