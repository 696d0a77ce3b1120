/*
 * Lets a user move amounts out of a customer's prepayment sub-accounts. Load resolves the
 * customer's account through the account service, fills the header and binds the enabled
 * sub-account balances to the grid. Each amount edit runs BeforeEdit, which stores the cell's old
 * amount in m_collect_tran_before, and then AfterEdit, which uses it to adjust that row's balance
 * and the running total in lyMoneyEdit1, so the two handlers work as a pair in that order. Save
 * turns the ticked rows into lines and closes with OK, while Quit clears the outputs and closes
 * with Cancel. The caller then reads Result, SelectBalance and Amount.
 */
namespace EVRILIO.UI.Common.Dialog
{
    using C1.Win.C1FlexGrid;
    using C1.Win.C1Input;
    using C1.Win.C1List;
    using VELTALIX.Framework.Controls;
    using EVRILIO.Interface.Vehicle.Finance;
    using EVRILIO.UI.Common;
    using VELTALIX.TEC.Framework.Component.Container;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    public class CYVATRA_PreGatherMoneyTransfer : CYVATRA_BaseForm
    {
        private IContainer components = null;
        /// <summary>
        /// Backing field for the _IDLRCustAccount property, which fills it on first use. Code
        /// should go through the property, because this field stays null until then.
        /// </summary>
        private IDLRCustAccount _iDLRCustAccount = null;
        private LYButton lyButtonQuit;
        private LYButton lyButtonSave;
        private LYCombox2 cb_BanlanceType;
        private LYFlexGrid lyFlexGrid1;
        private LYLabel lyLabel10;
        private LYLabel lyLabel11;
        private LYLabel lyLabel13;
        private LYLabel lyLabel14;
        private LYLabel lyLabel2;
        private LYLabel lyLabel3;
        private LYLabel lyLabel4;
        private LYLabel lyLabel5;
        private LYLabel lyLabel6;
        private LYLabel lyLabel7;
        private LYLabel lyLabel8;
        private LYLabel lyLabel9;
        private LYMoneyEdit lyMoneyEdit1;
        private LYTable lyTable1;
        private LYTable lyTable2;
        private LYTable lyTable4;
        /// <summary>
        /// Account code from the first account row found at load. Save copies it into Account_No of
        /// every result line. It stays empty if load fails, but Save is disabled in that case.
        /// </summary>
        private string m_account_code = string.Empty;
        /// <summary>
        /// Account id from the same row. Its only use is to query the sub-account balances.
        /// </summary>
        private string m_account_id = string.Empty;
        /// <summary>
        /// Shared by the two grid handlers. It holds the amount that was in the edited cell before
        /// the edit, or 0 if the cell was empty. AfterEdit takes it off the total and adds it back
        /// to the row's balance.
        /// </summary>
        private double m_collect_tran_before = 0.0;
        private string m_collect_type = string.Empty;
        private string m_cust_ID = string.Empty;
        private string m_dlr_id = string.Empty;
        /// <summary>
        /// Kept as text. Load shows it as is in lyLabel9, and AfterEdit parses it with double.Parse
        /// each time it checks the total.
        /// </summary>
        private string m_should_amount = string.Empty;
        /// <summary>
        /// Total transfer amount returned through Amount. Save sets it and Quit resets it to 0.
        /// </summary>
        private double dAmount = 0.0;
        private DataTable tResult = null;
        private DataTable tSelectBalance = null;
        /// <summary>
        /// Starts as an empty dictionary. The parameter constructor replaces it with the caller's
        /// own instance, and Save reads "BillNo" from it.
        /// </summary>
        private System.Collections.Generic.IDictionary<string, string> mInPut = new System.Collections.Generic.Dictionary<string, string>();

        /// <summary>
        /// Leaves every parameter field empty, so Load queries the service with empty customer and
        /// dealer ids.
        /// </summary>
        public CYVATRA_PreGatherMoneyTransfer()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The four keys and their values are checked, but a failure only shows a message. The form
        /// is still created, and the fields stay as empty strings.
        /// </summary>
        public CYVATRA_PreGatherMoneyTransfer(System.Collections.Generic.IDictionary<string, string> dicParam)
        {
            this.InitializeComponent();
            // Stored before the checks, so the dictionary is kept even when validation fails.
            this.mInPut = dicParam;
            if (!dicParam.ContainsKey("Cust_ID") || !dicParam.ContainsKey("Gathering_Item_Code") || (!dicParam.ContainsKey("ShouldAmount") || !dicParam.ContainsKey("DLR_ID")))
            {
                CYVATRA_FrmMsgBox.Show("需要的参数不够，请检查必要参数。", "信息提示", "");
            }
            else
            {
                this.m_cust_ID = dicParam["Cust_ID"];
                this.m_should_amount = dicParam["ShouldAmount"];
                this.m_dlr_id = dicParam["DLR_ID"];
                // Only tests for empty text. A ShouldAmount that is not a number goes unnoticed
                // until AfterEdit parses it.
                if ((string.IsNullOrEmpty(this.m_cust_ID) || string.IsNullOrEmpty(this.m_should_amount)) || string.IsNullOrEmpty(this.m_dlr_id))
                {
                    CYVATRA_FrmMsgBox.Show("需要的参数为空，请检查必要参数。", "信息提示", "");
                }
            }
        }

        /// <summary>
        /// Column names here are the keys the calling screen reads from Result, so their spelling
        /// must be kept as is.
        /// </summary>
        private void BuildResultDataTable()
        {
            this.tResult = new DataTable("T_FI_BU_COLLECT_DETIAL");
            // Columns added by name alone are string-typed, so every value Save copies in is
            // stored as text.
            this.tResult.Columns.Add("COLLECT_DETIAL_ID");
            this.tResult.Columns.Add("Collect_Account_Id");
            this.tResult.Columns.Add("Account_No");
            this.tResult.Columns.Add("Summary");
            this.tResult.Columns.Add("Business_Type");
            this.tResult.Columns.Add("Change_Amount");
            this.tResult.Columns.Add("Bill_Code");
            this.tResult.Columns.Add("Collect_Type");
            this.tResult.Columns.Add("Balnace_Amount");
            this.tResult.Columns.Add("Last_Updated_Date");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Two-step lookup. The first query links the customer to an account, and its first row
        /// gives ACCOUNT_ID. The second query loads that account's data. A FLAG other than "1", or
        /// an empty table, becomes an exception. Its message goes to lyLabel2 and the method
        /// returns null.
        /// </summary>
        private DataTable GetAccountInfoByCustId(string cust_id)
        {
            // Filter for the first query: dealer, customer and enabled flag "1". The same
            // dictionary is reused for the second query.
            System.Collections.Generic.Dictionary<string, string> dictionary = new System.Collections.Generic.Dictionary<string, string>();
            dictionary["DLR_ID"] = this.m_dlr_id;
            dictionary["CUST_ID"] = this.m_cust_ID;
            dictionary["IS_ENABLE"] = "1";
            try
            {
                DataTable table = new DataTable();
                System.Collections.Generic.IDictionary<string, object> dictionary2 = this._IDLRCustAccount.QueryCollectCust(dictionary);
                // The service reports success as FLAG "1". Any other value throws with USER_MSG,
                // and the catch turns that into a hint and a null result.
                if (dictionary2["FLAG"].ToString() != "1")
                {
                    throw new Exception(dictionary2["USER_MSG"].ToString());
                }
                table = (DataTable)dictionary2["客户与预收款账户关联信息"];
                if (table.Rows.Count <= 0)
                {
                    throw new Exception("该客户没有预收款帐户");
                }
                dictionary2.Clear();
                // ACCOUNT_ID is added to the same filter, so the second query still carries the
                // dealer, customer and enabled values. If the customer has several linked
                // accounts, only the first row's id is used.
                dictionary["ACCOUNT_ID"] = table.Rows[0]["ACCOUNT_ID"].ToString();
                dictionary2 = this._IDLRCustAccount.QueryCollectAccount(dictionary);
                if (dictionary2["FLAG"].ToString() != "1")
                {
                    throw new Exception(dictionary2["USER_MSG"].ToString());
                }
                table = (DataTable)dictionary2["CollectAccountData"];
                if (table.Rows.Count <= 0)
                {
                    throw new Exception("该客户没有预收款帐户");
                }
                return table;
            }
            catch (Exception exception)
            {
                this.lyLabel2.Text = exception.Message;
                return null;
            }
        }

        /// <summary>
        /// Returns the enabled sub-account balances for one account, or null after putting the
        /// error text in lyLabel2.
        /// </summary>
        private DataTable GetCollectAccountAmount(string account_id)
        {
            System.Collections.Generic.Dictionary<string, string> dictionary = new System.Collections.Generic.Dictionary<string, string>();
            dictionary["DLR_ID"] = this.m_dlr_id;
            dictionary["ACCOUNT_ID"] = account_id;
            dictionary["IS_ENABLE"] = "1";
            try
            {
                System.Collections.Generic.IDictionary<string, object> dictionary2 = this._IDLRCustAccount.QueryCollectBalanceList(dictionary);
                if (dictionary2["FLAG"].ToString() != "1")
                {
                    throw new Exception(dictionary2["USER_MSG"].ToString());
                }
                // An empty list is returned as is. Load then binds a grid with no rows and still
                // enables Save.
                return (DataTable)dictionary2["CollectBalanceList"];
            }
            catch (Exception exception)
            {
                this.lyLabel2.Text = exception.Message;
                return null;
            }
        }

        private void InitGrid()
        {
            // Column order sets the grid indexes that AfterEdit relies on: 1 is IS_SELECTED and 4
            // is SHOULD_BALANCE. The last three columns are hidden and only carry ids to the
            // result.
            this.lyFlexGrid1.NewColumnDefinition().AddColumn("序号", "ROWNO", FlexGridTextAlignment.CenterCenter, 30, false, true, "").AddColumn("请选择", "IS_SELECTED", FlexGridTextAlignment.CenterCenter, 30, true, true, "").AddColumn("子帐户类型", "BUSINESS_TYPE", FlexGridTextAlignment.LeftCenter, 80, false, true, "").AddColumn("子帐户余额", "ACCOUNT_BALANCE", FlexGridTextAlignment.LeftCenter, 200, false, true, "").AddColumn("转出金额", "SHOULD_BALANCE", FlexGridTextAlignment.LeftCenter, 200, true, true, "").AddColumn("COLLECT_DETIAL_ID", "BALANCE_ID", FlexGridTextAlignment.LeftCenter, 10, false, false, "").AddColumn("Collect_Account_Id", "ACCOUNT_ID", FlexGridTextAlignment.LeftCenter, 10, false, false, "").AddColumn("Last_Updated_Date", "UPDATE_CONTROL_ID", FlexGridTextAlignment.LeftCenter, 10, false, false, "");
            this.lyFlexGrid1.AddCheckBoxCol("IS_SELECTED", false);
            this.lyFlexGrid1.Bind(null);
            this.lyFlexGrid1.AddCheckBoxCol("IS_SELECTED", true);
        }

        /// <summary>
        /// Stacks three areas. lyTable1 at the top holds the account number, name, total balance,
        /// type, sub-account balance, requested amount and transfer total. lyTable4 below it holds
        /// the hint label lyLabel2 and the two buttons, and the grid fills the rest. The type combo
        /// and the total edit are disabled, so only the handlers change them. Both buttons carry
        /// DialogResult.Cancel. Save replaces that with OK, and Quit resets it when the user backs
        /// out.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            EapControlSetting setting = new EapControlSetting();
            EapControlSetting setting2 = new EapControlSetting();
            EapControlSetting setting3 = new EapControlSetting();
            EapControlSetting setting4 = new EapControlSetting();
            EapControlSetting setting5 = new EapControlSetting();
            EapControlSetting setting6 = new EapControlSetting();
            EapControlSetting setting7 = new EapControlSetting();
            EapControlSetting setting8 = new EapControlSetting();
            EapControlSetting setting9 = new EapControlSetting();
            EapControlSetting setting10 = new EapControlSetting();
            EapControlSetting setting11 = new EapControlSetting();
            EapControlSetting setting12 = new EapControlSetting();
            EapControlSetting setting13 = new EapControlSetting();
            EapControlSetting setting14 = new EapControlSetting();
            ComponentResourceManager manager = new ComponentResourceManager(typeof(CYVATRA_PreGatherMoneyTransfer));
            this.lyTable1 = new LYTable();
            this.lyLabel14 = new LYLabel();
            this.lyLabel7 = new LYLabel();
            this.lyLabel6 = new LYLabel();
            this.lyLabel3 = new LYLabel();
            this.lyLabel4 = new LYLabel();
            this.lyLabel5 = new LYLabel();
            this.cb_BanlanceType = new LYCombox2(this.components);
            this.lyLabel13 = new LYLabel();
            this.lyLabel8 = new LYLabel();
            this.lyLabel9 = new LYLabel();
            this.lyLabel11 = new LYLabel();
            this.lyMoneyEdit1 = new LYMoneyEdit();
            this.lyTable4 = new LYTable();
            this.lyTable2 = new LYTable();
            this.lyButtonSave = new LYButton();
            this.lyButtonQuit = new LYButton();
            this.lyLabel10 = new LYLabel();
            this.lyLabel2 = new LYLabel();
            this.lyFlexGrid1 = new LYFlexGrid();
            this.lyTable1.SuspendLayout();
            this.lyTable4.SuspendLayout();
            this.lyTable2.SuspendLayout();
            ((ISupportInitialize)this.lyFlexGrid1).BeginInit();
            base.SuspendLayout();
            this.lyTable1.ColumnCount = 4;
            this.lyTable1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90f));
            this.lyTable1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            this.lyTable1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90f));
            this.lyTable1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            this.lyTable1.Controls.Add(this.lyLabel14, 3, 1);
            this.lyTable1.Controls.Add(this.lyLabel7, 3, 0);
            this.lyTable1.Controls.Add(this.lyLabel6, 2, 0);
            this.lyTable1.Controls.Add(this.lyLabel3, 0, 0);
            this.lyTable1.Controls.Add(this.lyLabel4, 1, 0);
            this.lyTable1.Controls.Add(this.lyLabel5, 0, 1);
            this.lyTable1.Controls.Add(this.cb_BanlanceType, 1, 1);
            this.lyTable1.Controls.Add(this.lyLabel13, 2, 1);
            this.lyTable1.Controls.Add(this.lyLabel8, 0, 2);
            this.lyTable1.Controls.Add(this.lyLabel9, 1, 2);
            this.lyTable1.Controls.Add(this.lyLabel11, 2, 2);
            this.lyTable1.Controls.Add(this.lyMoneyEdit1, 3, 2);
            this.lyTable1.Dock = DockStyle.Top;
            this.lyTable1.Location = new Point(0, 0);
            this.lyTable1.Name = "lyTable1";
            this.lyTable1.RowCount = 3;
            this.lyTable1.RowStyles.Add(new RowStyle(SizeType.Absolute, 26f));
            this.lyTable1.RowStyles.Add(new RowStyle(SizeType.Absolute, 26f));
            this.lyTable1.RowStyles.Add(new RowStyle(SizeType.Absolute, 26f));
            this.lyTable1.Size = new Size(0x21f, 0x52);
            this.lyTable1.TabIndex = 1;
            this.lyLabel14.AutoSize = true;
            this.lyLabel14.ConnectProperty = ConnectPropertyType.ConnectReadByID;
            this.lyLabel14.Dock = DockStyle.Fill;
            setting.FieldLength = -1;
            setting.FieldName = "";
            setting.FieldType = "";
            setting.TableName = "";
            this.lyLabel14.EapControlSet = setting;
            this.lyLabel14.Location = new Point(0x16c, 0x1a);
            this.lyLabel14.Name = "lyLabel14";
            this.lyLabel14.RightToLeft = RightToLeft.No;
            this.lyLabel14.Size = new Size(0xb0, 0x1a);
            this.lyLabel14.TabIndex = 0x10;
            this.lyLabel14.Text = "0.00 元";
            this.lyLabel14.TextAlign = ContentAlignment.MiddleLeft;
            this.lyLabel14.Value = "0.00 元";
            this.lyLabel7.AutoSize = true;
            this.lyLabel7.ConnectProperty = ConnectPropertyType.ConnectReadByID;
            this.lyLabel7.Dock = DockStyle.Fill;
            setting2.FieldLength = -1;
            setting2.FieldName = "";
            setting2.FieldType = "";
            setting2.TableName = "";
            this.lyLabel7.EapControlSet = setting2;
            this.lyLabel7.Location = new Point(0x16c, 0);
            this.lyLabel7.Name = "lyLabel7";
            this.lyLabel7.RightToLeft = RightToLeft.No;
            this.lyLabel7.Size = new Size(0xb0, 0x1a);
            this.lyLabel7.TabIndex = 9;
            this.lyLabel7.Tag = "ACCOUNT_BALANCE";
            this.lyLabel7.Text = "0.00 元";
            this.lyLabel7.TextAlign = ContentAlignment.MiddleLeft;
            this.lyLabel7.Value = "0.00 元";
            this.lyLabel6.Anchor = AnchorStyles.Right;
            this.lyLabel6.AutoSize = true;
            this.lyLabel6.ConnectProperty = ConnectPropertyType.ConnectReadByID;
            setting3.FieldLength = -1;
            setting3.FieldName = "";
            setting3.FieldType = "";
            setting3.TableName = "";
            this.lyLabel6.EapControlSet = setting3;
            this.lyLabel6.Location = new Point(0x119, 7);
            this.lyLabel6.Name = "lyLabel6";
            this.lyLabel6.RightToLeft = RightToLeft.No;
            this.lyLabel6.Size = new Size(0x4d, 12);
            this.lyLabel6.TabIndex = 8;
            this.lyLabel6.Text = "账户总余额：";
            this.lyLabel6.TextAlign = ContentAlignment.MiddleLeft;
            this.lyLabel6.Value = "账户总余额：";
            this.lyLabel3.Anchor = AnchorStyles.Right;
            this.lyLabel3.AutoSize = true;
            this.lyLabel3.ConnectProperty = ConnectPropertyType.ConnectReadByID;
            setting4.FieldLength = -1;
            setting4.FieldName = "";
            setting4.FieldType = "";
            setting4.TableName = "";
            this.lyLabel3.EapControlSet = setting4;
            this.lyLabel3.Location = new Point(0x16, 7);
            this.lyLabel3.Name = "lyLabel3";
            this.lyLabel3.RightToLeft = RightToLeft.No;
            this.lyLabel3.Size = new Size(0x41, 12);
            this.lyLabel3.TabIndex = 4;
            this.lyLabel3.Text = "账户编号：";
            this.lyLabel3.TextAlign = ContentAlignment.MiddleLeft;
            this.lyLabel3.Value = "账户编号：";
            this.lyLabel4.AutoSize = true;
            this.lyLabel4.ConnectProperty = ConnectPropertyType.ConnectReadByID;
            this.lyLabel4.Dock = DockStyle.Fill;
            setting5.FieldLength = -1;
            setting5.FieldName = "";
            setting5.FieldType = "";
            setting5.TableName = "";
            this.lyLabel4.EapControlSet = setting5;
            this.lyLabel4.Location = new Point(0x5d, 0);
            this.lyLabel4.Name = "lyLabel4";
            this.lyLabel4.RightToLeft = RightToLeft.No;
            this.lyLabel4.Size = new Size(0xaf, 0x1a);
            this.lyLabel4.TabIndex = 5;
            this.lyLabel4.Tag = "ACCOUNT_NAME";
            this.lyLabel4.TextAlign = ContentAlignment.MiddleLeft;
            this.lyLabel4.Value = "";
            this.lyLabel5.Anchor = AnchorStyles.Right;
            this.lyLabel5.AutoSize = true;
            this.lyLabel5.ConnectProperty = ConnectPropertyType.ConnectReadByID;
            setting6.FieldLength = -1;
            setting6.FieldName = "";
            setting6.FieldType = "";
            setting6.TableName = "";
            this.lyLabel5.EapControlSet = setting6;
            this.lyLabel5.ForeColor = Color.Red;
            this.lyLabel5.Location = new Point(10, 0x21);
            this.lyLabel5.Name = "lyLabel5";
            this.lyLabel5.RightToLeft = RightToLeft.No;
            this.lyLabel5.Size = new Size(0x4d, 12);
            this.lyLabel5.TabIndex = 6;
            this.lyLabel5.Text = "预收款类别：";
            this.lyLabel5.TextAlign = ContentAlignment.MiddleLeft;
            this.lyLabel5.Value = "预收款类别：";
            this.cb_BanlanceType.AutoCompletion = true;
            this.cb_BanlanceType.AutoSelect = false;
            this.cb_BanlanceType.DataSource = null;
            this.cb_BanlanceType.Dock = DockStyle.Fill;
            this.cb_BanlanceType.DropdownPosition = DropdownPositionEnum.Standard;
            this.cb_BanlanceType.Enabled = false;
            this.cb_BanlanceType.IsValueDefault = false;
            this.cb_BanlanceType.Location = new Point(0x5d, 0x1d);
            this.cb_BanlanceType.Name = "cb_BanlanceType";
            this.cb_BanlanceType.Required = true;
            this.cb_BanlanceType.Size = new Size(0xaf, 20);
            this.cb_BanlanceType.TabIndex = 7;
            this.cb_BanlanceType.Text = "VE0161-新车预收款/备件预收款";
            this.lyLabel13.Anchor = AnchorStyles.Right;
            this.lyLabel13.AutoSize = true;
            this.lyLabel13.ConnectProperty = ConnectPropertyType.ConnectReadByID;
            setting7.FieldLength = -1;
            setting7.FieldName = "";
            setting7.FieldType = "";
            setting7.TableName = "";
            this.lyLabel13.EapControlSet = setting7;
            this.lyLabel13.Location = new Point(0x119, 0x21);
            this.lyLabel13.Name = "lyLabel13";
            this.lyLabel13.RightToLeft = RightToLeft.No;
            this.lyLabel13.Size = new Size(0x4d, 12);
            this.lyLabel13.TabIndex = 15;
            this.lyLabel13.Text = "子账户余额：";
            this.lyLabel13.TextAlign = ContentAlignment.MiddleLeft;
            this.lyLabel13.Value = "子账户余额：";
            this.lyLabel8.Anchor = AnchorStyles.Right;
            this.lyLabel8.AutoSize = true;
            this.lyLabel8.ConnectProperty = ConnectPropertyType.ConnectReadByID;
            setting8.FieldLength = -1;
            setting8.FieldName = "";
            setting8.FieldType = "";
            setting8.TableName = "";
            this.lyLabel8.EapControlSet = setting8;
            this.lyLabel8.Location = new Point(0x16, 0x3d);
            this.lyLabel8.Name = "lyLabel8";
            this.lyLabel8.RightToLeft = RightToLeft.No;
            this.lyLabel8.Size = new Size(0x41, 12);
            this.lyLabel8.TabIndex = 0x11;
            this.lyLabel8.Text = "需求金额：";
            this.lyLabel8.TextAlign = ContentAlignment.MiddleLeft;
            this.lyLabel8.Value = "需求金额：";
            this.lyLabel9.Anchor = AnchorStyles.Left;
            this.lyLabel9.AutoSize = true;
            this.lyLabel9.ConnectProperty = ConnectPropertyType.ConnectReadByID;
            setting9.FieldLength = -1;
            setting9.FieldName = "";
            setting9.FieldType = "";
            setting9.TableName = "";
            this.lyLabel9.EapControlSet = setting9;
            this.lyLabel9.Location = new Point(0x5d, 0x3d);
            this.lyLabel9.Name = "lyLabel9";
            this.lyLabel9.RightToLeft = RightToLeft.No;
            this.lyLabel9.Size = new Size(0x2f, 12);
            this.lyLabel9.TabIndex = 0x12;
            this.lyLabel9.Text = "0.00 元";
            this.lyLabel9.TextAlign = ContentAlignment.MiddleLeft;
            this.lyLabel9.Value = "0.00 元";
            this.lyLabel11.Anchor = AnchorStyles.Right;
            this.lyLabel11.AutoSize = true;
            this.lyLabel11.ConnectProperty = ConnectPropertyType.ConnectReadByID;
            setting10.FieldLength = -1;
            setting10.FieldName = "";
            setting10.FieldType = "";
            setting10.TableName = "";
            this.lyLabel11.EapControlSet = setting10;
            this.lyLabel11.ForeColor = Color.Red;
            this.lyLabel11.Location = new Point(0x125, 0x3d);
            this.lyLabel11.Name = "lyLabel11";
            this.lyLabel11.RightToLeft = RightToLeft.No;
            this.lyLabel11.Size = new Size(0x41, 12);
            this.lyLabel11.TabIndex = 0x13;
            this.lyLabel11.Text = "转出总额：";
            this.lyLabel11.TextAlign = ContentAlignment.MiddleLeft;
            this.lyLabel11.Value = "转出总额：";
            this.lyMoneyEdit1.Enabled = false;
            this.lyMoneyEdit1.Location = new Point(0x16c, 0x37);
            this.lyMoneyEdit1.Name = "lyMoneyEdit1";
            this.lyMoneyEdit1.Size = new Size(0xb0, 0x18);
            this.lyMoneyEdit1.TabIndex = 20;
            this.lyTable4.ColumnCount = 4;
            this.lyTable4.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90f));
            this.lyTable4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            this.lyTable4.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90f));
            this.lyTable4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            this.lyTable4.Controls.Add(this.lyTable2, 0, 1);
            this.lyTable4.Controls.Add(this.lyLabel10, 0, 0);
            this.lyTable4.Controls.Add(this.lyLabel2, 1, 0);
            this.lyTable4.Dock = DockStyle.Top;
            this.lyTable4.Location = new Point(0, 0x52);
            this.lyTable4.Name = "lyTable4";
            this.lyTable4.RowCount = 2;
            this.lyTable4.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
            this.lyTable4.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
            this.lyTable4.Size = new Size(0x21f, 0x34);
            this.lyTable4.TabIndex = 3;
            this.lyTable2.ColumnCount = 2;
            this.lyTable4.SetColumnSpan(this.lyTable2, 4);
            this.lyTable2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            this.lyTable2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            this.lyTable2.Controls.Add(this.lyButtonSave, 0, 0);
            this.lyTable2.Controls.Add(this.lyButtonQuit, 1, 0);
            this.lyTable2.Dock = DockStyle.Fill;
            this.lyTable2.Location = new Point(0, 0x1a);
            this.lyTable2.Margin = new Padding(0);
            this.lyTable2.Name = "lyTable2";
            this.lyTable2.RowCount = 1;
            this.lyTable2.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
            this.lyTable2.Size = new Size(0x21f, 0x1a);
            this.lyTable2.TabIndex = 0x10;
            this.lyButtonSave.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            this.lyButtonSave.Click_date = new DateTime(0L);
            this.lyButtonSave.ConnectProperty = ConnectPropertyType.ConnectReadByID;
            this.lyButtonSave.DialogResult = DialogResult.Cancel;
            setting11.FieldLength = -1;
            setting11.FieldName = "";
            setting11.FieldType = "";
            setting11.TableName = "";
            this.lyButtonSave.EapControlSet = setting11;
            this.lyButtonSave.Guid = "";
            this.lyButtonSave.Location = new Point(0xc1, 3);
            this.lyButtonSave.Name = "lyButtonSave";
            this.lyButtonSave.Size = new Size(0x4b, 20);
            this.lyButtonSave.TabIndex = 0;
            this.lyButtonSave.Text = "提交(&S)";
            this.lyButtonSave.UseVisualStyleBackColor = true;
            this.lyButtonSave.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButtonSave.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButtonSave.Click += new EventHandler(this.lyButtonSave_Click);
            this.lyButtonQuit.CausesValidation = false;
            this.lyButtonQuit.Click_date = new DateTime(0L);
            this.lyButtonQuit.ConnectProperty = ConnectPropertyType.ConnectReadByID;
            this.lyButtonQuit.DialogResult = DialogResult.Cancel;
            this.lyButtonQuit.Dock = DockStyle.Left;
            setting12.FieldLength = -1;
            setting12.FieldName = "";
            setting12.FieldType = "";
            setting12.TableName = "";
            this.lyButtonQuit.EapControlSet = setting12;
            this.lyButtonQuit.Guid = "";
            this.lyButtonQuit.Location = new Point(0x112, 3);
            this.lyButtonQuit.Name = "lyButtonQuit";
            this.lyButtonQuit.Size = new Size(0x4b, 20);
            this.lyButtonQuit.TabIndex = 1;
            this.lyButtonQuit.Text = "退出(&Q)";
            this.lyButtonQuit.UseVisualStyleBackColor = true;
            this.lyButtonQuit.VisualStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButtonQuit.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2010Blue;
            this.lyButtonQuit.Click += new EventHandler(this.lyButtonQuit_Click);
            this.lyLabel10.Anchor = AnchorStyles.Right;
            this.lyLabel10.AutoSize = true;
            this.lyLabel10.ConnectProperty = ConnectPropertyType.ConnectReadByID;
            setting13.FieldLength = -1;
            setting13.FieldName = "";
            setting13.FieldType = "";
            setting13.TableName = "";
            this.lyLabel10.EapControlSet = setting13;
            this.lyLabel10.Location = new Point(0x2e, 7);
            this.lyLabel10.Name = "lyLabel10";
            this.lyLabel10.RightToLeft = RightToLeft.No;
            this.lyLabel10.Size = new Size(0x29, 12);
            this.lyLabel10.TabIndex = 12;
            this.lyLabel10.Text = "提示：";
            this.lyLabel10.TextAlign = ContentAlignment.MiddleLeft;
            this.lyLabel10.Value = "提示：";
            this.lyLabel2.Anchor = AnchorStyles.Left;
            this.lyLabel2.AutoSize = true;
            this.lyTable4.SetColumnSpan(this.lyLabel2, 3);
            this.lyLabel2.ConnectProperty = ConnectPropertyType.ConnectReadByID;
            setting14.FieldLength = -1;
            setting14.FieldName = "";
            setting14.FieldType = "";
            setting14.TableName = "";
            this.lyLabel2.EapControlSet = setting14;
            this.lyLabel2.Location = new Point(0x5d, 7);
            this.lyLabel2.Name = "lyLabel2";
            this.lyLabel2.RightToLeft = RightToLeft.No;
            this.lyLabel2.Size = new Size(0x35, 12);
            this.lyLabel2.TabIndex = 0x11;
            this.lyLabel2.Text = "lyLabel2";
            this.lyLabel2.TextAlign = ContentAlignment.MiddleLeft;
            this.lyLabel2.Value = "lyLabel2";
            this.lyFlexGrid1.ColumnInfo = "10,1,0,0,0,100,Columns:";
            this.lyFlexGrid1.Dock = DockStyle.Fill;
            this.lyFlexGrid1.GridPager = null;
            this.lyFlexGrid1.IndexColName = null;
            this.lyFlexGrid1.IsPaste = true;
            this.lyFlexGrid1.Location = new Point(0, 0x86);
            this.lyFlexGrid1.Name = "lyFlexGrid1";
            this.lyFlexGrid1.Rows.DefaultSize = 20;
            this.lyFlexGrid1.Size = new Size(0x21f, 0x81);
            this.lyFlexGrid1.StyleInfo = manager.GetString("lyFlexGrid1.StyleInfo");
            this.lyFlexGrid1.TabIndex = 4;
            this.lyFlexGrid1.VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2010Blue;
            this.lyFlexGrid1.BeforeEdit += new RowColEventHandler(this.lyFlexGrid1_BeforeEdit);
            this.lyFlexGrid1.AfterEdit += new RowColEventHandler(this.lyFlexGrid1_AfterEdit);
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x21f, 0x107);
            base.Controls.Add(this.lyFlexGrid1);
            base.Controls.Add(this.lyTable4);
            base.Controls.Add(this.lyTable1);
            this.DoubleBuffered = true;
            base.Name = "CYVATRA_PreGatherMoneyTransfer";
            this.Text = "预收款划账";
            base.Load += new EventHandler(this.CYVATRA_PreGatherMoneyTransfer_Load);
            this.lyTable1.ResumeLayout(false);
            this.lyTable1.PerformLayout();
            this.lyTable4.ResumeLayout(false);
            this.lyTable4.PerformLayout();
            this.lyTable2.ResumeLayout(false);
            ((ISupportInitialize)this.lyFlexGrid1).EndInit();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Asks for confirmation, then clears all results so the caller gets null tables and a zero
        /// amount along with Cancel.
        /// </summary>
        private void lyButtonQuit_Click(object sender, EventArgs e)
        {
            // Only OK discards the work. Any other answer keeps the dialog open with its edits.
            if (CYVATRA_FrmMsgBox.Show("确定放弃么，所做操作将不会保存", "提示", CYVATRA_FrmMsgBox.MyButtons.OKCancel, "") == DialogResult.OK)
            {
                this.tResult = null;
                this.dAmount = 0.0;
                this.tSelectBalance = null;
                base.DialogResult = DialogResult.Cancel;
                base.Close();
            }
            else
            {
                // The button has already set the form's result to its own Cancel, which would
                // close the modal dialog; it is undone so the dialog stays open.
                base.DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Builds the transfer lines from the ticked grid rows and closes with OK. The caller reads
        /// them from Result, SelectBalance and Amount.
        /// </summary>
        private void lyButtonSave_Click(object sender, EventArgs e)
        {
            // A fresh table each time. If a later step throws, such as the BillNo lookup, the
            // dialog stays open and the next Save starts again from an empty table.
            this.BuildResultDataTable();
            // Works on a copy, so removing unticked rows does not change the data bound to the
            // grid.
            DataTable table = this.lyFlexGrid1.FetchData().Copy();
            for (int i = 0; i < table.Rows.Count; i++)
            {
                DataRow row = table.Rows[i];
                // Only ticked rows ("true" in any case) are kept. Other values, such as the "0"
                // set at load, "false" or empty, are dropped.
                if (!string.Equals(row["IS_SELECTED"].ToString(), "true", StringComparison.OrdinalIgnoreCase))
                {
                    table.Rows.Remove(row);
                    // Steps back after a removal so the row that moves into index i is not
                    // skipped.
                    i--;
                }
            }
            // The ticked rows keep every grid column, including IS_SELECTED, SHOULD_BALANCE and
            // the already reduced ACCOUNT_BALANCE.
            this.tSelectBalance = table;
            // Amount comes from the running total that AfterEdit keeps, not from a sum of the
            // ticked rows here.
            this.dAmount = double.Parse(this.lyMoneyEdit1.Value.ToString());
            // One line per ticked row. With none ticked, Result is an empty table and the dialog
            // still closes with OK.
            foreach (DataRow row2 in table.Rows)
            {
                DataRow row3 = this.tResult.NewRow();
                // The hidden grid columns carry the ids. BALANCE_ID goes into COLLECT_DETIAL_ID
                // and ACCOUNT_ID into Collect_Account_Id.
                row3["COLLECT_DETIAL_ID"] = row2["BALANCE_ID"];
                row3["Collect_Account_Id"] = row2["ACCOUNT_ID"];
                row3["Account_No"] = this.m_account_code;
                row3["Summary"] = "";
                row3["Business_Type"] = row2["BUSINESS_TYPE"];
                // The amount entered in the row. A box ticked by hand with no amount gives an
                // empty Change_Amount.
                row3["Change_Amount"] = row2["SHOULD_BALANCE"];
                // The input dictionary must contain "BillNo". The constructor does not check for
                // it, so a missing key throws here.
                row3["Bill_Code"] = this.mInPut["BillNo"];
                // Every line returned is marked with collect type "4".
                row3["Collect_Type"] = "4";
                row3["Balnace_Amount"] = row2["ACCOUNT_BALANCE"];
                // UPDATE_CONTROL_ID from the hidden column is carried into Last_Updated_Date.
                row3["Last_Updated_Date"] = row2["UPDATE_CONTROL_ID"];
                this.tResult.Rows.Add(row3);
            }
            base.DialogResult = DialogResult.OK;
            base.Close();
        }

        /// <summary>
        /// Handles edits to the transfer-amount column (column 4, SHOULD_BALANCE). It checks the
        /// amount against the sub-account balance and keeps the running total in lyMoneyEdit1 up to
        /// date. Grid row 0 is the header, so grid row N maps to data row N - 1.
        /// </summary>
        private void lyFlexGrid1_AfterEdit(object sender, RowColEventArgs e)
        {
            // Row 0 is the header, and columns 0 and 1 are the row number and the checkbox.
            // Ticking a box by hand therefore skips the balance and total logic.
            if ((e.Row > 0) && (e.Col > 1))
            {
                if (e.Col == 4)
                {
                    // Entering any amount ticks the row's "请选择" checkbox (column 1), so the row is
                    // kept on Save.
                    this.lyFlexGrid1.SetCellCheck(e.Row, 1, CheckEnum.Checked);
                    DataTable table = this.lyFlexGrid1.FetchData();
                    double num = 0.0;
                    // The running total before this edit is applied.
                    double num2 = double.Parse(this.lyMoneyEdit1.Value.ToString());
                    // Chooses between a new amount and a cleared cell.
                    if (!string.IsNullOrEmpty(table.Rows[e.Row - 1]["SHOULD_BALANCE"].ToString()))
                    {
                        // The balance shown already has the row's amount before this edit taken
                        // off, so that amount is added back first.
                        double num3 = double.Parse(table.Rows[e.Row - 1]["ACCOUNT_BALANCE"].ToString()) + this.m_collect_tran_before;
                        // The new value is read from the grid row, because the table fetched above
                        // may not hold the edit yet.
                        num = double.Parse(this.lyFlexGrid1.Rows[e.Row]["SHOULD_BALANCE"].ToString());
                        // If the amount is over the balance, the cell is cleared and handled
                        // again as a cleared cell, so the row's earlier amount comes off the total.
                        if (num > num3)
                        {
                            CYVATRA_FrmMsgBox.Show("该子帐户余额不足，请重新输入", "信息提示", "");
                            this.lyFlexGrid1.Rows[e.Row]["SHOULD_BALANCE"] = "";
                            this.lyFlexGrid1_AfterEdit(sender, e);
                            return;
                        }
                        // The balance column then shows what stays after this transfer. Example: a
                        // balance of 1000 with 300 entered shows 700. This value is also what Save
                        // writes to Balnace_Amount.
                        table.Rows[e.Row - 1]["ACCOUNT_BALANCE"] = (num3 - num).ToString();
                        table.Rows[e.Row - 1]["IS_SELECTED"] = "true";
                        // Rebinding shows the reduced balance and the ticked state in the grid.
                        this.lyFlexGrid1.Bind(table);
                    }
                    else
                    {
                        // A cleared cell counts as 0 and unticks the row, so Save drops it.
                        num = 0.0;
                        this.lyFlexGrid1.SetCellCheck(e.Row, 1, CheckEnum.Unchecked);
                        table.Rows[e.Row - 1]["IS_SELECTED"] = "false";
                        // The old amount goes back onto the balance. Example: a row showing 700
                        // after 300 was entered returns to 700 + 300 = 1000 when cleared.
                        table.Rows[e.Row - 1]["ACCOUNT_BALANCE"] = (double.Parse(table.Rows[e.Row - 1]["ACCOUNT_BALANCE"].ToString()) + this.m_collect_tran_before).ToString();
                    }
                    // Applies the change to the running total: old total, plus new amount, minus
                    // the cell's value before the edit (captured in BeforeEdit). Example: total
                    // 500, cell was 200 and is now 300, giving 500 + 300 - 200 = 600. Clearing a
                    // cell adds 0, so its old amount comes off the total.
                    double num4 = (num2 + num) - this.m_collect_tran_before;
                    // This only warns. The total is still stored and Save is not blocked.
                    // ShouldAmount must parse as a double, or this line throws.
                    if (num4 > double.Parse(this.m_should_amount))
                    {
                        CYVATRA_FrmMsgBox.Show("划账金额已经超过了需求金额", "信息提示", "");
                    }
                    // The new total is stored even when it is over the requested amount.
                    this.lyMoneyEdit1.Value = num4;
                }
            }
        }

        /// <summary>
        /// Runs before a cell edit. It records the row's current transfer amount so AfterEdit can
        /// swap the old value for the new one in the total and the balance. An empty cell counts as
        /// 0. It also shows the row's type and balance in the header controls.
        /// </summary>
        private void lyFlexGrid1_BeforeEdit(object sender, RowColEventArgs e)
        {
            DataTable table = this.lyFlexGrid1.FetchData();
            // With no data, or on the header row, m_collect_tran_before keeps whatever value it
            // had before.
            if (((table != null) && (table.Rows.Count > 0)) && (e.Row >= 1))
            {
                // Read before the user changes the cell, so it is the amount from before the edit.
                string s = table.Rows[e.Row - 1]["SHOULD_BALANCE"].ToString();
                // Shows the row's type in the header combo. The combo is disabled, so here it only
                // displays the value.
                this.cb_BanlanceType.SelectedValue = table.Rows[e.Row - 1]["BUSINESS_TYPE"];
                // Shows the row's current balance as raw text, in place of the "0.00 元" form set
                // in the designer.
                this.lyLabel14.Text = table.Rows[e.Row - 1]["ACCOUNT_BALANCE"].ToString();
                if (!string.IsNullOrEmpty(s))
                {
                    this.m_collect_tran_before = double.Parse(s);
                }
                else
                {
                    this.m_collect_tran_before = 0.0;
                }
            }
        }

        /// <summary>
        /// Loads the customer's prepayment account into the header and its sub-account balances
        /// into the grid. Save stays disabled if either lookup fails or returns no rows. The reason
        /// is shown in lyLabel2.
        /// </summary>
        private void CYVATRA_PreGatherMoneyTransfer_Load(object sender, EventArgs e)
        {
            this.InitGrid();
            // The requested amount is shown exactly as passed in, with no formatting.
            this.lyLabel9.Text = this.m_should_amount;
            LookupValueHelper helper = new LookupValueHelper();
            // The combo and the grid's BUSINESS_TYPE column are set up with the same lookup code,
            // and BindingData then loads both.
            helper.AddSetting(this.cb_BanlanceType, "VE0161", true, DDL_First_Item_Type.Select, "");
            helper.AddSetting(this.lyFlexGrid1, "VE0161", "BUSINESS_TYPE", true, DDL_First_Item_Type.All, "");
            helper.BindingData();
            // On failure the message has already been written to lyLabel2.
            DataTable table = this.GetAccountInfoByCustId(this.m_cust_ID);
            if (table == null)
            {
                this.lyButtonSave.Enabled = false;
            }
            else if (table.Rows.Count <= 0)
            {
                this.lyButtonSave.Enabled = false;
            }
            else
            {
                // Fills the header controls in lyTable1 from the account row.
                this.BindControl(table, new Control[] { this.lyTable1 });
                // Only the first account row is used. Its code goes on each result line, and its
                // id is used to query the balances.
                this.m_account_code = table.Rows[0]["ACCOUNT_CODE"].ToString();
                this.m_account_id = table.Rows[0]["ACCOUNT_ID"].ToString();
                DataTable collectAccountAmount = this.GetCollectAccountAmount(this.m_account_id);
                if (collectAccountAmount == null)
                {
                    this.lyButtonSave.Enabled = false;
                    return;
                }
                // The balance list does not carry the selection and amount columns, so they are
                // added here before binding. SHOULD_BALANCE starts empty in every row.
                collectAccountAmount.Columns.Add("IS_SELECTED");
                for (int i = 0; i < collectAccountAmount.Rows.Count; i++)
                {
                    // The new column has no type, so it is string and stores "0". Save treats "0"
                    // as not ticked.
                    collectAccountAmount.Rows[i]["IS_SELECTED"] = 0;
                }
                // Sets the same "0" for any rows added after this point.
                collectAccountAmount.Columns["IS_SELECTED"].DefaultValue = "0";
                collectAccountAmount.Columns.Add("SHOULD_BALANCE");
                this.lyButtonSave.Enabled = true;
                this.lyFlexGrid1.Bind(collectAccountAmount);
                // The total starts at 0, so the first AfterEdit adds to zero.
                this.lyMoneyEdit1.Value = 0.0;
                // Replaces the designer's placeholder text with the normal status.
                this.lyLabel2.Text = "正常";
            }
        }

        /// <summary>
        /// Resolved from the container on first use and cached for the life of the form.
        /// </summary>
        private IDLRCustAccount _IDLRCustAccount
        {
            get
            {
                // Resolved by the name "IDLRCustAccount" from the shared container, and kept in
                // the field from then on.
                if (_iDLRCustAccount == null)
                    _iDLRCustAccount = ContainerContext.Container.Resolve<IDLRCustAccount>("IDLRCustAccount");
                return _iDLRCustAccount;
            }
        }

        /// <summary>
        /// Null until Save succeeds, and reset to null by Quit.
        /// </summary>
        public DataTable Result
        {
            get
            {
                return this.tResult;
            }
        }

        /// <summary>
        /// The total transfer amount shown in lyMoneyEdit1 when Save was pressed.
        /// </summary>
        public double Amount
        {
            get
            {
                return this.dAmount;
            }
        }

        /// <summary>
        /// Also settable, so the caller can replace the ticked-row table. Save overwrites it and
        /// Quit sets it to null.
        /// </summary>
        public DataTable SelectBalance
        {
            get
            {
                return this.tSelectBalance;
            }
            set
            {
                this.tSelectBalance = value;
            }
        }
    }
}
