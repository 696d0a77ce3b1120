/*
 * Lets the user choose a saved record of control values, view its details and apply it to a
 * control. On load, HisDataManage returns two tables for form_name. The first lists record names
 * and times in the left grid. The second holds detail rows, which are filtered by the selected
 * name for the right grid. Double-clicking applies the selected record's rows to ctl_record and
 * closes the form, and the context menu deletes the selected record and then reloads; the
 * parameterless constructor leaves form_name and ctl_record unset.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using VELTALIX.Framework.Controls;

namespace EVRILIO.UI.Common.DataHisRecord
{
    public class HisDataSelect : CYVATRA_BaseForm
    {
        private Control ctl_record;

        private string form_name;
        private SplitContainer splitContainer1;
        private LYFlexGrid lyFlexGrid1;
        private LYFlexGrid lyFlexGrid2;
        private GroupBox groupBox1;
        private GroupBox groupBox2;

        /// <summary>
        /// Index 0 holds one row per record and index 1 holds the detail rows, both matched on the
        /// Name column; the field stays null until load runs, and every handler checks for that.
        /// </summary>
        private DataTable[] dts = null;
        private IContainer components = null;

        public HisDataSelect()
        {
            InitializeComponent();
        }

        public HisDataSelect(string _name, Control _ctl)
        {
            InitializeComponent();
            form_name = _name;
            ctl_record = _ctl;
        }

        public Control Ctl_record
        {
            get { return ctl_record; }
            set { ctl_record = value; }
        }

        private string Form_Name
        {
            get { return form_name; }
            set { form_name = value; }
        }

        private void HisDataSelect_Load(object sender, EventArgs e)
        {
            dts = HisDataManage.GetControlsHis(form_name);
            lyFlexGrid1.Tag = "记录暂存名:NAME:false: left:100:true,记录时间:TIME:false: left:100:true";

            lyFlexGrid2.Tag = "记录暂存详细信息:VALUE:false: left:200:true";
            BindControl(dts[0], lyFlexGrid1);

            // Called directly so the detail grid is filled for whatever row is selected after
            // binding, without waiting for the user to change the selection.
            lyFlexGrid1_SelChange(null, null);

            // Load runs again after each delete, so a new menu replaces the previous one every
            // time.
            ContextMenu c=new ContextMenu();
            c.MenuItems.Add("删除",new EventHandler(itm_Click));
            lyFlexGrid1.ContextMenu = c;
        }

        private void itm_Click(object sender, EventArgs e)
        {
            try
            {
                // Row 0 is excluded, so nothing happens unless a row above 0 is selected and data
                // is bound.
                if (dts != null && lyFlexGrid1.RowSel > 0 && lyFlexGrid1.DataSource != null)
                {
                    string name = lyFlexGrid1[lyFlexGrid1.RowSel, "Name"].ToString();
                    if (CYVATRA_FrmMsgBox.Show("确定是否删除记录？", "信息提示", CYVATRA_FrmMsgBox.MyButtons.YesNo, CYVATRA_FrmMsgBox.MyIcon.Question, "") ==
                        DialogResult.Yes)
                    {

                        var ret = HisDataManage.RemoveRecord(form_name,name);
                        if(ret)
                        {
                            CYVATRA_FrmMsgBox.Show(2000,"删除成功！","信息提示","");
                            // Reloading fetches both tables again, so the deleted record leaves
                            // the list and the detail grid is rebuilt.
                            HisDataSelect_Load(null,null);
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                CYVATRA_FrmMsgBox.Show(ex.Message, "信息提示","");
            }
        }

        private void lyFlexGrid1_SelChange(object sender, EventArgs e)
        {
            try
            {
                if (dts != null && lyFlexGrid1.RowSel > 0 && lyFlexGrid1.DataSource != null)
                {
                    string name = lyFlexGrid1[lyFlexGrid1.RowSel, "Name"].ToString();
                    // Doubling single quotes keeps a name from breaking the filter expression: a'b
                    // becomes Name='a''b'.
                    var rows = dts[1].Select("Name='" + name.Replace("'", "''") + "'");
                    // CopyToDataTable throws when no rows match, and the empty catch then leaves
                    // the detail grid unchanged.
                    var table = rows.CopyToDataTable();
                    // ROWNO is dropped only from this display copy; the double-click path passes
                    // the rows with all their columns.
                    if (table.Columns.Contains("ROWNO"))
                    {
                        table.Columns.Remove("ROWNO");
                    }
                    // The copy starts without the source table's name, so that name is set here
                    // before binding.
                    table.TableName = dts[1].TableName;
                    BindControl(table, lyFlexGrid2);
                }
            }
            catch (Exception exp)
            {
            }
        }

        private void lyFlexGrid1_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (dts != null && lyFlexGrid1.RowSel > 0 && lyFlexGrid1.DataSource != null)
                {
                    string name = lyFlexGrid1[lyFlexGrid1.RowSel, "Name"].ToString();
                    var rows = dts[1].Select("Name='" + name.Replace("'", "''") + "'");
                    var table = rows.CopyToDataTable();
                    // The form closes only if applying the rows does not throw; any exception is
                    // swallowed and the form stays open.
                    HisDataManage.SetControlsRecords(table, ctl_record);
                    this.Close();
                }
            }
            catch (Exception exp)
            {
            }
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the base form handles the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lyFlexGrid1 = new VELTALIX.Framework.Controls.LYFlexGrid();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lyFlexGrid2 = new VELTALIX.Framework.Controls.LYFlexGrid();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid2)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.groupBox2);
            this.splitContainer1.Size = new System.Drawing.Size(526, 408);
            this.splitContainer1.SplitterDistance = 282;
            this.splitContainer1.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lyFlexGrid1);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(282, 408);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "查询记录";
            // 
            // lyFlexGrid1
            // 
            this.lyFlexGrid1.ColumnInfo = "10,1,0,0,0,100,Columns:";
            this.lyFlexGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyFlexGrid1.IndexColName = null;
            this.lyFlexGrid1.IsPaste = true;
            this.lyFlexGrid1.Location = new System.Drawing.Point(3, 17);
            this.lyFlexGrid1.Name = "lyFlexGrid1";
            this.lyFlexGrid1.Rows.DefaultSize = 20;
            this.lyFlexGrid1.Size = new System.Drawing.Size(276, 388);
            this.lyFlexGrid1.TabIndex = 0;
            this.lyFlexGrid1.SelChange += new System.EventHandler(this.lyFlexGrid1_SelChange);
            this.lyFlexGrid1.DoubleClick += new System.EventHandler(this.lyFlexGrid1_DoubleClick);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lyFlexGrid2);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(0, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(240, 408);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "记录明细";
            // 
            // lyFlexGrid2
            // 
            this.lyFlexGrid2.ColumnInfo = "10,1,0,0,0,100,Columns:";
            this.lyFlexGrid2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lyFlexGrid2.IndexColName = null;
            this.lyFlexGrid2.IsPaste = true;
            this.lyFlexGrid2.Location = new System.Drawing.Point(3, 17);
            this.lyFlexGrid2.Name = "lyFlexGrid2";
            this.lyFlexGrid2.Rows.DefaultSize = 20;
            this.lyFlexGrid2.Size = new System.Drawing.Size(234, 388);
            this.lyFlexGrid2.TabIndex = 1;
            // 
            // HisDataSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(526, 408);
            this.Controls.Add(this.splitContainer1);
            this.DoubleBuffered = true;
            this.Name = "HisDataSelect";
            this.Text = "历史查询记录选择";
            this.Load += new System.EventHandler(this.HisDataSelect_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid1)).EndInit();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lyFlexGrid2)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
