using System;
using System.Windows.Forms;
using System.Resources;
using System.ComponentModel;
using C1.Win.C1Input;
using C1.Win.C1List;
using VELTALIX.Framework.Controls;
namespace EVRILIO.UI.Common.Dialog
{
    partial class CYVATRA_QueryEmployee
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting1 = new VELTALIX.Framework.Controls.EapControlSetting();
            VELTALIX.Framework.Controls.EapControlSetting eapControlSetting2 = new VELTALIX.Framework.Controls.EapControlSetting();
            this.lyButton1 = new VELTALIX.Framework.Controls.LYButton();
            this.lyButton2 = new VELTALIX.Framework.Controls.LYButton();
            this.lyGroupBox1 = new VELTALIX.Framework.Controls.LYGroupBox();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.lyGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lyButton1
            // 
            this.lyButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lyButton1.Click_date = new System.DateTime(((long)(0)));
            this.lyButton1.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.无;
            eapControlSetting1.FieldLength = -1;
            eapControlSetting1.FieldName = "";
            eapControlSetting1.FieldType = "";
            eapControlSetting1.TableName = "";
            this.lyButton1.EapControlSet = eapControlSetting1;
            this.lyButton1.Guid = "";
            this.lyButton1.Location = new System.Drawing.Point(4, 2);
            this.lyButton1.Name = "lyButton1";
            this.lyButton1.Size = new System.Drawing.Size(75, 23);
            this.lyButton1.TabIndex = 0;
            this.lyButton1.Text = "确定";
            this.lyButton1.UseVisualStyleBackColor = true;
            this.lyButton1.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton1.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton1.Click += new System.EventHandler(this.lyButton1_Click);
            // 
            // lyButton2
            // 
            this.lyButton2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lyButton2.Click_date = new System.DateTime(((long)(0)));
            this.lyButton2.ConnectProperty = VELTALIX.Framework.Controls.ConnectPropertyType.无;
            eapControlSetting2.FieldLength = -1;
            eapControlSetting2.FieldName = "";
            eapControlSetting2.FieldType = "";
            eapControlSetting2.TableName = "";
            this.lyButton2.EapControlSet = eapControlSetting2;
            this.lyButton2.Guid = "";
            this.lyButton2.Location = new System.Drawing.Point(83, 2);
            this.lyButton2.Name = "lyButton2";
            this.lyButton2.Size = new System.Drawing.Size(75, 23);
            this.lyButton2.TabIndex = 1;
            this.lyButton2.Text = "退出";
            this.lyButton2.UseVisualStyleBackColor = true;
            this.lyButton2.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton2.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButton2.Click += new System.EventHandler(this.lyButton2_Click);
            // 
            // lyGroupBox1
            // 
            this.lyGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lyGroupBox1.Controls.Add(this.treeView1);
            this.lyGroupBox1.Location = new System.Drawing.Point(4, 32);
            this.lyGroupBox1.Name = "lyGroupBox1";
            this.lyGroupBox1.Size = new System.Drawing.Size(316, 403);
            this.lyGroupBox1.TabIndex = 3;
            this.lyGroupBox1.TabStop = false;
            this.lyGroupBox1.Text = "员工列表";
            // 
            // treeView1
            // 
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.Location = new System.Drawing.Point(3, 17);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(310, 383);
            this.treeView1.TabIndex = 0;
            this.treeView1.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseClick);
            this.treeView1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseDoubleClick);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(165, 3);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(152, 21);
            this.textBox1.TabIndex = 4;
            this.textBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lyTextBox21_KeyDown);
            // 
            // CYVATRA_QueryEmployee
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(326, 437);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.lyGroupBox1);
            this.Controls.Add(this.lyButton2);
            this.Controls.Add(this.lyButton1);
            this.Name = "CYVATRA_QueryEmployee";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "员工选择";
            this.Load += new System.EventHandler(this.CYVATRA_QueryEmployee_Load);
            this.lyGroupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private LYButton lyButton1;
        private LYButton lyButton2;
        private LYGroupBox lyGroupBox1;
        private System.Windows.Forms.TreeView treeView1;

        public string SelectText
        {
            get { return selectText; }
            set { selectText = value; }
        }
        public string SelectValue
        {
            get { return selectValue; }
            set { selectValue = value; }
        }
        private string selectText;
        private string selectValue;
        private TextBox textBox1;
    }
}
