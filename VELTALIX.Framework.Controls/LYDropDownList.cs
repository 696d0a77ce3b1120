/*
 * A WinForms combo box that stores its database binding settings and fills its list from a
 * DataTable. The key and value column names, SQL text, table name, cache name and bind type are
 * kept in plain properties. BindDropDownList turns the two column names into ValueMember and
 * DisplayMember and then attaches the table. Two EapControlSetting objects, each paired with a
 * ConnectPropertyType, describe how the control maps to its own field and to a foreign-key field.
 * WndProc adds a device-context step after the normal paint and edit-colour messages.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Design;
using System.Data;
using C1.Win.C1Input ; 

namespace VELTALIX.Framework.Controls
{
	/// <summary>
	/// LYDropDownList 的摘要说明。
	/// </summary>
	[ToolboxItem(false),
	ToolboxBitmap(typeof(ComboBox)),
	Description("组合框控件"),
	Category("Eap公共控件" )]
	public class LYDropDownList : System.Windows.Forms.ComboBox,IControlDataBinding
	{       
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
		   int WM_PAINT = 0x000F;

		[DllImport("user32.dll ", EntryPoint = "GetWindowDC")]
		private static extern IntPtr GetWindowDC(IntPtr hWnd);


		[DllImport("user32.dll ", EntryPoint = "ReleaseDC")]
		private static extern int ReleaseDC(IntPtr hWnd,IntPtr hDC);

		int WM_CTLCOLOREDIT = 0x0133; //要捕捉的消息，winuser.h  

		/// <summary>
		/// Disposes the container made in InitializeComponent only when disposing is true, not on
		/// the finalizer path; the base Dispose runs in both cases.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.Anchor = System.Windows.Forms.AnchorStyles.Left;
		}
		#endregion
		private BindType autoBindType = BindType.None;

		public BindType AutoBindType
		{
			get{return autoBindType;}
			set{autoBindType = value ;}

		}

		/// <summary>
		/// Default column names; BindDropDownList uses sKey as ValueMember and sValue as
		/// DisplayMember unless these are changed first.
		/// </summary>
		private string keyField="sKey";

		public string KeyField
		{
			get{return keyField ;}
			set{keyField = value ;}

		}

		private string valueField="sValue";

		public string ValueField
		{
			get{return valueField ;}
			set{valueField = value ;}

		}

		private string bindSQL="";
		public string BindSQL
		{
			get{return bindSQL ;}
			set{bindSQL = value ;}

		}

		private string tableName="";
		public string TableName
		{
			get{return tableName ;}
			set{tableName = value ;}

		}

		private string cacheName="";
		public string CacheName
		{
			get{return cacheName;}
			set{cacheName = value ;}

		}


		private DataTable dt = new DataTable();

		public LYDropDownList()
		{
               this.InitializeComponent();
		}

		/// <summary>
		/// The base handler runs first, so normal painting is already done. For the two messages it
		/// gets and releases the window DC of m.HWnd, and returns without releasing when the handle
		/// is zero.
		/// </summary>
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{

			base.WndProc(ref m);
			if(m.Msg == WM_PAINT||m.Msg == WM_CTLCOLOREDIT)
			{ 
				IntPtr hDC = GetWindowDC(m.HWnd);

				if(hDC.ToInt32()==0) //无效的窗口
				{								
					return ;
				}
				ReleaseDC(m.HWnd, hDC);
			}
		}

		/// <summary>
		/// The member names are set before DataSource so they are in place when the list binds. For
		/// a row with sKey "1" and sValue "Yes", SelectedValue is "1" and the text shown is "Yes".
		/// The parameter hides the dt field.
		/// </summary>
		protected virtual void BindDropDownList(DataTable dt)
		{
			this.ValueMember = this.keyField;
			this.DisplayMember = this.valueField;
			this.DataSource = dt; 
		}

		/// <summary>
		/// The control's own field maps to Value by default, while the foreign-key mapping below
		/// defaults to Text.
		/// </summary>
		private ConnectPropertyType connectPropertyType = ConnectPropertyType.Value;

		[Category("数据库关联信息"),
		Description("数据字段关联控件属性")
		]						
		public ConnectPropertyType ConnectProperty
		{

			get{ return this.connectPropertyType;}
			set{this.connectPropertyType = value;}
		}

		/// <summary>
		/// Each control gets its own settings instance at construction; the setter replaces the
		/// reference rather than copying it.
		/// </summary>
		private EapControlSetting fkEapControlSet = new EapControlSetting();

		[Category("外键数据库关联信息")]		
		[TypeConverter(typeof(ExpandConverter))]
		[ReadOnly(false)]
		public EapControlSetting FKEapControlSet
		{

			get{return fkEapControlSet ;}
			set{fkEapControlSet = value;}
		}

		private ConnectPropertyType fkConnectPropertyType = ConnectPropertyType.Text;

		[Category("数据库关联信息"),
		Description("外键数据字段关联控件属性")]														
		public ConnectPropertyType FKConnectProperty
		{

			get{ return this.fkConnectPropertyType;}
			set{this.fkConnectPropertyType  = value;}
		}

		private EapControlSetting eapControlSet  = new EapControlSetting();

		[Category("数据库关联信息")]	
		[ReadOnly(false)]
		[TypeConverter(typeof(ExpandConverter))]
		public EapControlSetting EapControlSet
		{
			get{return eapControlSet;}
			set{eapControlSet = value;}
		}
	}
}
