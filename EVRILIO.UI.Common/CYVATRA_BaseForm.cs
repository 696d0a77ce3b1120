/*
 * Serves as the base window that other screens derive from. On Load it stamps a GUID and a start
 * time, builds the menu breadcrumb path from the user's menu tables, and walks the control tree
 * once to apply the form's visual style and hook button clicks. On Shown, and on each hooked
 * button click, it starts a thread that rewrites a local XML file of user login status; the Shown
 * thread also sends an action record through a service resolved from the container. Protected
 * helpers wrap data binding through a per-table BindingSource cache, combo binding, reset, tag
 * collection and validation through FormHelper. Other members host forms as tabs inside an open
 * form named "MDIFrame", and F1 opens a help file at a page looked up in a menu config file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Drawing;
using System.Xml;
using C1.Win.C1Input;
using EVRILIO.Tools;
using VELTALIX.TEC.Public.Common.ParaEntity;
using VELTALIX.TEC.SysBasic;
using EVRILIO.Interface.Common;
using VELTALIX.TEC.Framework.Component.Container;
using System.IO;
using System.Diagnostics;
using C1.Win.C1FlexGrid.Util;
using EVRILIO.Tools.UIHelper;
using VELTALIX.Framework.Controls;
using System.Threading;
using C1.Win.C1List;
using VELTALIX.KRBTabControl;

namespace EVRILIO.UI.Common
{
	public partial class CYVATRA_BaseForm : Form
	{
		#region fileds
		/// <summary>
		/// Set on Load and sent as STARTTIME by the Shown thread, so the logged span runs from Load
		/// to first display.
		/// </summary>
		public System.DateTime click_date;
		private CYVATRA_VisualStyle form_style = CYVATRA_VisualStyle.Office2010Blue;
		/// <summary>
		/// Filled on Load by GetThisMenuPath; stays empty in design mode or when the form's Name
		/// has no row in the user's menu table.
		/// </summary>
		public string thisFormPath = ""; //当前窗口的路径
		/// <summary>
		/// A new GUID is assigned on each Load outside design mode and sent as the unique flag of
		/// the action record.
		/// </summary>
		public string form_GUID = ""; //当前窗口的唯一标识
		//用来记录窗口使用了哪些MDSBindingSource，释放窗口的时候需要注销，以免影响下一次查询时的数据的改变导致MDSBindingSource的CurrentChange不触发的bug
		public IDictionary<string, BindingSource> dicCYVATRABindingSource = new Dictionary<string, BindingSource>();
		/// <summary>
		/// Only SetDataBinder replaces this, and only with a non-null value; BindControl hands
		/// every control to it.
		/// </summary>
		private CYVATRADataBinder dataBinder = CYVATRADataBinder.Default;
		#endregion

		#region menum
		/// <summary>
		/// Date editors, and combos on Custom or System, also receive these values cast by number,
		/// so renumbering changes the styles those controls get.
		/// </summary>
		public enum CYVATRA_VisualStyle
		{
			Custom = 0,
			System = 1,
			Office2010Blue = 5,
			Office2010Silver = 6,
			Office2010Black = 7
		}
		#endregion

		public CYVATRA_BaseForm()
		{
			if (!DesignMode)
			{
				//
				// The InitializeComponent() call is required for Windows Forms designer support.
				//
				InitializeComponent();
				// A static delegate, so it returns the Name of whichever base form was constructed
				// most recently.
				DBHelper.delFormId = new DBHelper.DelGate(GetFormid);
				Control.CheckForIllegalCrossThreadCalls = false;

				this.BackColor = Color.White;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
		}

		#region 公共方法
		/// <summary>
		/// 获取当前窗口的id
		/// </summary>
		/// <returns></returns>
		public string GetFormid()
		{
			// The designer Name doubles as the menu ID in GetThisMenuPath, as MENU_ID in the
			// action record, and as the key for the F1 help lookup.
			return this.Name;
		}
		#endregion

		#region 属性
		/// <summary>
		/// 获取设置窗体的样式
		/// </summary>
		public CYVATRA_VisualStyle Form_VisualStyle
		{
			get
			{
				return form_style;
			}
			set
			{
				form_style = value;
			}
		}

		#endregion

		#region Events

		/// <summary>
		/// 窗体加载后进行窗体上的控件初始化
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BaseForm_Load(object sender, EventArgs e)
		{
			if (!DesignMode)
			{
				form_GUID = StringHelper.GetGUID() ;
				click_date = DateTime.Now;
			}

			// Must run before Shown, because the logging thread reads thisFormPath.
			thisFormPath = GetThisMenuPath();
			// The walk reads form_style, so a derived form must set Form_VisualStyle before Load
			// for its controls to pick it up.
			RecursionCustomControl(this);
			// OpenFormInMDI adds a hosted form to a tab page before Show, so only a form shown on
			// its own reaches this branch and gets a fixed size.
			if (this.Parent == null)
			{
				//单窗体
				MaximizeBox = false;//禁用最大化
				MinimizeBox = false;//禁用最小化
				FormBorderStyle = FormBorderStyle.FixedSingle;//固定窗体大小
			}

			this.DoubleBuffered = true;
		}

		/// <summary>
		/// 窗体完成渲染之后记录用户的日志操作信息
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CYVATRA_BaseForm_Shown(object sender, EventArgs e)
		{
			try
			{
				if (!DesignMode)
				{
					//启用新线程来记录操作日志
					Thread th = new Thread(new ThreadStart(RecordFormInitInfo));
					// The thread is not marked as background, so it can keep the process alive
					// until the logging call returns.
					th.Start();
				}
			}
			catch (Exception)
			{
				//不做捕获异常处理
			}
		}

		/// <summary>
		/// 记录窗体的加载以及关闭时间
		/// </summary>
		private void RecordFormInitInfo()
		{
			try
			{
				//记录用户登录状态
				UpdateUserStatus(UserBusiInfo.USER_NAME);
				DateTime begin = this.click_date;

				// end is taken on the logging thread, just after the status file update.
				DateTime end = DateTime.Now;
				IDictionary<string, object> dicInParams = DictionaryNew.CreateObjectDictionary(false);
				string modeul_name = this.Text.ToString();
				StringBuilder strContent = new StringBuilder();
				// Only placeholders 0, 1 and 3 are used, so the module name passed as argument 2
				// does not appear in the content.
				strContent.AppendFormat("用户({0})进入功能页面({1}),记录时间({3})", ((User)WinUILoader.Instance.UserInfo).UserName, thisFormPath, modeul_name, UserBusiInfo.Server_TimeNow.ToString("yyyy-MM-dd HH:mm:ss"));
				dicInParams["CONTENT"] = strContent.ToString();
				dicInParams["STARTTIME"] = begin;
				dicInParams["ENDTIME"] = end;
				dicInParams["TYPE"] = "3";
				dicInParams[StaticConstant.UNIQUE_FLAG] = form_GUID;

				dicInParams["USER_COMP_NAME"] = UserBusiInfo.USER_COMP_NAME;
				dicInParams["USER_COMP_CODE"] = UserBusiInfo.USER_COMP_CODE;
				dicInParams["USER_COMP_IP"] = UserBusiInfo.USER_COMP_IP;
				dicInParams["MODULE"] = thisFormPath;
				dicInParams["MENU_ID"] = this.Name;

				// The service result is not read, and any resolve or call failure is swallowed by
				// the catch below.
				IMDS_BaseForm proxt = ContainerContext.Container.Resolve<IMDS_BaseForm>();
				IDictionary<string, string> dicOutParams = proxt.RecordUserAction(dicInParams);
			}
			catch (Exception)
			{
				//不做捕获异常处理
			}
		}

		/// <summary>
		/// 递归设置窗体上的控件样式和事件
		/// </summary>
		/// <param name="control"></param>
		public void RecursionCustomControl(Control control)
		{
			string formname = this.GetType().FullName;

			// Depth-first: each child is styled, then its own children are walked at the end of
			// the loop, so controls nested in panels are covered. Calling this again on the same
			// controls attaches childButton_Click a second time.
			foreach (Control child in control.Controls)
			{
				// Most branches match the exact runtime type name, so a subclass under another
				// name is skipped; the LYFlexGrid branch uses is and also matches derived grids.
				if (child.GetType().Name == "LYButton")
				{
					LYButton btn = (LYButton)child;
					btn.Click += new EventHandler(childButton_Click);
				}
				else if (child.GetType().Name == "LYTextBox")
				{
					LYTextBox txt = (LYTextBox)child;
				}
				else if (child is LYFlexGrid)
				{
					LYFlexGrid t = (LYFlexGrid)child;
					// The enum values of CYVATRA_VisualStyle are cast straight to the grid's
					// VisualStyle, so they must keep the numbers that enum uses.
					t.VisualStyle = (C1.Win.C1FlexGrid.VisualStyle)form_style;
					t.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;

				}
				else if (child.GetType().Name == "LYCombox")
				{
					// The three Office2010 styles are mapped by name to their Office2007 combo
					// counterparts; Custom and System fall through to a numeric cast.
					LYCombox t = (LYCombox)child;
					//强制转换，自己的皮肤风格和系统的皮肤风格无法匹配
					if (form_style == CYVATRA_VisualStyle.Office2010Black)
					{
						t.VisualStyle = C1.Win.C1List.VisualStyle.Office2007Black;
					}
					else if (form_style == CYVATRA_VisualStyle.Office2010Blue)
					{
						t.VisualStyle = C1.Win.C1List.VisualStyle.Office2007Blue;
					}
					else if (form_style == CYVATRA_VisualStyle.Office2010Silver)
					{
						t.VisualStyle = C1.Win.C1List.VisualStyle.Office2007Silver;
					}
					else
					{
						t.VisualStyle = (C1.Win.C1List.VisualStyle)form_style;
					}
				}
				else if (child.GetType().Name == "LYCheckBox")
				{
					LYCheckBox t = (LYCheckBox)child;
				}
				else if (child.GetType().Name == "LYDateEdit")
				{
					// Besides the style, this sets the captions of the calendar's today and clear
					// buttons.
					LYDateEdit t = (LYDateEdit)child;
					t.VisualStyle = (C1.Win.C1Input.VisualStyle)form_style;
					t.Calendar.TodayText = "今天";
					t.Calendar.ClearText = "清空";
				}
				else if (child.GetType().Name == "LYDateTimePicker")
				{
					LYDateTimePicker t = (LYDateTimePicker)child;
					t.VisualStyle = (C1.Win.C1Input.VisualStyle)form_style;
					t.Calendar.TodayText = "今天";
					t.Calendar.ClearText = "清空";
				}
				else if (child.GetType().Name == "LYSelectWindow")
				{
					LYSelectWindow tt = (LYSelectWindow)child;
					// This control takes the form's own enum directly, with no cast.
					tt.LYVisualStyle = form_style;
				}

				RecursionCustomControl(child);
			}
		}

		/// <summary>
		/// 更新用户登陆状态
		/// </summary>
		/// <param name="strUserName"></param>
		private void UpdateUserStatus(string strUserName)
		{
			try
			{
				XmlDocument myDoc = new XmlDocument();
				// The file sits in a config folder under the application base directory.
				string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", "UserLoginStatus.xml");
				try
				{
					myDoc.Load(path);
				}
				catch
				{
					XmlDeclaration xmldecl;
					xmldecl = myDoc.CreateXmlDeclaration("1.0", "utf-8", null);
					myDoc.AppendChild(xmldecl);
					XmlElement xxe = myDoc.CreateElement("root");
					myDoc.AppendChild(xxe);
				}
				bool bExists = false;

				// The layout kept is root, then user elements, each holding a username element
				// that carries time and processID attributes.
				XmlNode xn = myDoc.SelectSingleNode("root");
				XmlNodeList xl = xn.ChildNodes;
				// For each user, a username child with different text ends that user's scan;
				// otherwise the child gets the current time and process ID and bExists is set,
				// which also stops the outer loop. Example: for users A then B and name B, A is
				// skipped and B is refreshed.
				foreach (XmlNode xn1 in xl)
				{
					XmlElement xe = (XmlElement)xn1;
					XmlNodeList xl1 = xe.ChildNodes;
					foreach (XmlNode xn2 in xl1)
					{
						XmlElement xe1 = (XmlElement)xn2;
						if (xe1.Name == "username" && xe1.InnerText != strUserName)
						{
							break;
						}

						xe1.SetAttribute("time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

						Process currentPro = Process.GetCurrentProcess();
						xe1.SetAttribute("processID", currentPro.Id.ToString());
						bExists = true;
					}

					if (bExists)
					{
						break;
					}
				}

				// No matching user was found, so a new user/username entry is appended with the
				// current time and process ID.
				if (!bExists)
				{
					XmlElement child_xe = myDoc.CreateElement("user");
					XmlElement child_xel = myDoc.CreateElement("username");
					child_xel.InnerText = strUserName;

					child_xel.SetAttribute("time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

					Process currentPro = Process.GetCurrentProcess();
					child_xel.SetAttribute("processID", currentPro.Id.ToString());

					child_xe.AppendChild(child_xel);
					xn.AppendChild(child_xe);
				}

				// Saved on every call, so the whole file is rewritten each time.
				myDoc.Save(path);
			}
			catch (Exception)
			{
				//对于记录用户登陆时间状态此类操作不进行捕获
			}
		}

		/// <summary>
		/// 所有菜单中子按钮动作以及时间的记录方法
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void childButton_Click(object sender, EventArgs e)
		{
			try
			{
				// Each click starts its own thread; the button is passed along, but
				// RecordUserAction only refreshes the login status file.
				Thread th = new Thread(new ParameterizedThreadStart(RecordUserAction));
				th.Start(sender);
			}
			catch (Exception)
			{
				//不做捕获异常处理
			}
		}

		/// <summary>
		/// 记录用户的非遍历重复操作行为
		/// </summary>
		/// <param name="sender">控件</param>
		private void RecordUserAction(object sender)
		{
			try
			{
				//记录用户登录状态
				UpdateUserStatus(UserBusiInfo.USER_NAME);

			}
			catch (Exception)
			{
				//不做捕获异常处理
			}
		}

		/// <summary>
		/// 获取当前窗体的路径
		/// </summary>
		/// <returns></returns>
		private string GetThisMenuPath()
		{
			string path = "";
			if (!DesignMode)
			{
				// The form Name is placed inside quotes in the filter expression.
				DataRow[] drmenu = WinUILoader.Instance.UserInfo.MenuPurview.Select("Menu_ID='" + this.Name + "'");
				if (drmenu != null && drmenu.Length > 0)
				{
					// Example: form row "Orders" whose parent is "Sales", whose parent ID has no
					// row. GetMenuPath returns "Sales->Orders->Orders", because each level passes
					// its own MENU_NAME upward and appends the incoming Text. Cutting at the last
					// "->" then leaves "Sales->Orders".
					path = GetMenuPath(drmenu[0]["Menu_ID"].ToString(), drmenu[0]["menu_name"].ToString());
					path = path.Substring(0, path.LastIndexOf("->"));
				}
			}

			return path;
		}

		/// <summary>
		/// 递归获取树形菜单根节点路径
		/// </summary>
		/// <param name="name">菜单名字</param>
		/// <param name="Text">菜单显示名</param>
		/// <returns></returns>
		private string GetMenuPath(string name, string Text)
		{
			string path = "";
			DataView dvmenu = new DataView(WinUILoader.Instance.AllMenuTable);
			// Looks up the row for this ID, then recurses on its parent ID, carrying that row's
			// name as the next Text.
			dvmenu.RowFilter = "MENU_ID='" + name + "'";
			// The sort decides which row is taken as [0] when several rows share the ID.
			dvmenu.Sort = "MENU_ORDER";
			if (dvmenu == null || dvmenu.Count == 0)
			{
				// The chain stops at the first ID with no row, and the Text carried in becomes the
				// leftmost segment.
				path = Text;
			}
			else
			{
				path = GetMenuPath(dvmenu[0]["PARENT_MENU_ID"].ToString(), dvmenu[0]["MENU_NAME"].ToString()) + "->" + Text;
			}
			return path;
		}

		#endregion

		#region 封装控件绑定方法
		/// <summary>
		/// 设置数据库DataBinder，用于Binding控件的时候使用的数据类型转换
		/// </summary>
		/// <param name="dataBinder"></param>
		public void SetDataBinder(CYVATRADataBinder dataBinder)
		{
			// A null argument is ignored, and the current binder, CYVATRADataBinder.Default unless
			// replaced, is kept.
			if (dataBinder != null)
			{
				this.dataBinder = dataBinder;
			}
		}

		/// <summary>
		/// 控件的绑定
		/// </summary>
		/// <param name="dt">DataTable</param>
		/// <param name="controls">表单上绑定需要绑定的控件</param>
		protected void BindControl(DataTable dt, params Control[] controls)
		{
			// An empty control list returns before dt is checked, so a null dt is accepted in that
			// case.
			if ((controls == null) || (controls.Length == 0))
			{
				return;
			}
			//用户数据绑定对象为空
			if (dt == null)
			{
				throw new ArgumentNullException("dt");
			}
			// TableName is the cache key in dicCYVATRABindingSource.
			if (string.IsNullOrEmpty(dt.TableName))
			{
				throw new Exception("表格数据dt的TableName属性不能为空");
			}

			BindingSource bs = null;
			// A BindingSource is reused only for the same DataTable instance. A different table
			// with the same name gets a new one, which replaces the cache entry, while controls
			// bound earlier keep the old one.
			if (dicCYVATRABindingSource.ContainsKey(dt.TableName)
				&& (DataTable)dicCYVATRABindingSource[dt.TableName].DataSource == dt)
			{
				bs = dicCYVATRABindingSource[dt.TableName];
			}
			else
			{
				bs = new BindingSource();
				bs.DataSource = dt;
				dicCYVATRABindingSource[dt.TableName] = bs;
			}

			//新增LYCombox数据绑定支持
			foreach (Control control in controls)
			{
				// Leaf controls must carry a non-empty Tag; controls with children are handed to
				// the binder without this check.
				if (!control.HasChildren)
				{
					if (control.Tag == null || control.Tag.ToString().Length == 0)
					{
						throw new Exception(string.Format("控件{0}的Tag值不能为空", control.Name));
					}
				}

				dataBinder.BindControl(control, bs);
			}
		}

		/// <summary>
		/// 下拉框绑定数据并对齐进行默认选中第一项
		/// </summary>
		/// <param name="lyCombox"></param>
		/// <param name="dtSource"></param>
		/// <param name="addEmptyRow"></param>
		/// <param name="emptyRowDesc"></param>
		protected void BindCombox(LYCombox2 lyCombox, DataTable dtSource, bool addEmptyRow = true, string emptyRowDesc = "全部")
		{
			FormHelper.BindCombox(lyCombox, dtSource, addEmptyRow, emptyRowDesc);
		}
		protected void BindCombox(LYCombox2 lyCombox, DataTable dtSource, bool addEmptyRow, DDL_First_Item_Type fit)
		{
			FormHelper.BindCombox(lyCombox, dtSource, addEmptyRow, fit);

		}
		/// <summary>
		/// 下拉框绑定数据（可指定显示于编码两种格式,可指定分隔符，显示编码或名称字段）
		/// </summary>
		/// <param name="lyCombox"></param>
		/// <param name="dtSource"></param>
		/// <param name="ValueColumName"></param>
		/// <param name="TextColumName"></param>
		/// <param name="addEmptyRow"></param>
		/// <param name="fit"></param>
		/// <param name="cse"></param>
		protected void BindCombox(LYCombox2 lyCombox, DataTable dtSource, string ValueColumName, string TextColumName, bool addEmptyRow = true, DDL_First_Item_Type fit = DDL_First_Item_Type.All, ComboStyleEnum cse = ComboStyleEnum.DropdownList)
		{
			FormHelper.BindCombox(lyCombox, dtSource, ValueColumName, TextColumName, addEmptyRow, fit, cse);
		}



		/// <summary>
		/// 控件值重置清空
		/// </summary>
		/// <param name="controls"></param>
		protected void ResetControl(params Control[] controls)
		{
			foreach (Control c in controls)
			{
				FormHelper.ResetControl(c);
			}
		}

		/// <summary>
		/// 获取控件上输入的所有值
		/// </summary>
		/// <param name="controls">窗体控件的集合，一般是默认传递this即可，但如果需要以控件集合为参数，比如转换成对象，需要传递指定的窗体控件集合</param>
		/// <returns></returns>
		public IDictionary<string, string> BuildDicFormTag(params Control[] controls)
		{
			// All given controls fill one shared dictionary.
			IDictionary<string, string> dic = DictionaryNew.CreateStringDictionary(false);
			foreach (Control c in controls)
			{
				FormHelper.BuildDicFromTag(c, dic);
			}
			return dic;
		}

		/// <summary>
		/// 校验控件是否输入值
		/// </summary>
		/// <param name="batchShowIfFails"></param>
		/// <param name="controls"></param>
		public bool VerifyControls(bool batchShowIfFails, params Control[] controls)
		{
			// No controls means valid, and no message is shown.
			if (controls.Length == 0)
			{
				return true;
			}
			List<string> lstMsg = new List<string>();
			foreach (Control c in controls)
			{
				FormHelper.VerifyControls(batchShowIfFails, c, lstMsg);
				// When batching is off, the loop stops after the first control that added any
				// message.
				if (!batchShowIfFails && lstMsg.Count > 0)
				{
					break;
				}
			}
			if (lstMsg.Count > 0)
			{
				StringBuilder builder = new StringBuilder();
				lstMsg.ForEach(x => builder.AppendLine(x));
				// Example: six failures show a short summary with the full list as detail text;
				// five or fewer are shown directly.
				if (lstMsg.Count > 5)
				{
					CYVATRA_FrmMsgBox.Show("校验失败，原因请见【详细】", "校验提示", builder.ToString());
				}
				else
				{
					CYVATRA_FrmMsgBox.Show(builder.ToString(), "校验提示", "");
				}
				
				
			}
			return lstMsg.Count == 0;
		}

		/// <summary>
		/// 打开窗体在MDI中
		/// </summary>
		/// <param name="form"></param>
		public void OpenFormInMDI(Form form)
		{
			try
			{
				// Only the first open form named MDIFrame is used; if there is none, nothing
				// happens.
				foreach (Form f in Application.OpenForms)
				{
					if (f.Name == "MDIFrame")
					{
						// A form must stop being top-level before it can be added as a child
						// control of the tab page.
						form.TopLevel = false;

						// Find searches nested controls; if no tabMain exists, indexing [0]
						// throws, and the catch below absorbs it.
						KRBTabControl.KRBTabControl tabMain = f.Controls.Find("tabMain", true)[0] as KRBTabControl.KRBTabControl;

						TabPageEx tab = new TabPageEx(form.Text);

						form.WindowState = FormWindowState.Maximized;
						form.FormBorderStyle = FormBorderStyle.None;
						
						// Naming the tab after the form lets form_FormClosed look the tab up by
						// form Name and lets ContainsForm compare tab names.
						tab.Name = form.Name;
						tabMain.TabPages.Add(tab);
						tabMain.SelectedTab = tab;
						tabMain.ShowTab(tab);
						tab.Controls.Add(form);
						form.FormClosed += new FormClosedEventHandler(form_FormClosed);
						form.Show();
						tabMain.Refresh();
						break;
					}
				}
			}
			catch
			{

			}
		}

		private void form_FormClosed(object sender, FormClosedEventArgs e)
		{
			try
			{
				Form form = sender as Form;
				foreach (Form f in Application.OpenForms)
				{
					if (f.Name == "MDIFrame")
					{
						KRBTabControl.KRBTabControl tabPageCollection = f.Controls.Find("tabMain", true)[0] as KRBTabControl.KRBTabControl;
						// Finds the tab by the closed form's Name, then selects the tab whose
						// position is one less than the TabIndex it holds.
						TabPage tabDetal = tabPageCollection.TabPages[form.Name];
						int tabDetalIndex = tabDetal.TabIndex;
						tabPageCollection.TabPages[tabDetalIndex - 1].Select();
						tabPageCollection.SelectedTab = tabPageCollection.TabPages[tabDetalIndex - 1];
						int i = 0;
						// Renumbers TabIndex to each page's position, so the index used to choose
						// the neighbour stays correct on later closes.
						foreach (TabPage tp in tabPageCollection.TabPages)
						{
							tp.TabIndex = i;
							i++;
						}
						tabPageCollection.TabPages.Remove(tabDetal);
						break;
					}
				}
			}
			catch
			{

			}
		}

		/// <summary>
		/// 判断窗口是否已经打开
		/// </summary>
		/// <param name="form"></param>
		/// <returns></returns>
		public bool ContainsForm(Form form)
		{
			// Walks up from this form's parent to the control named tabMain; a form not hosted in
			// it gets false.
			Control panel7 = findPanel7(this.Parent);
			if (panel7 != null && panel7.Controls.Count > 0)
			{
				Type childForm = form.GetType();

				foreach (TabPageEx tabPageChildForm in ((KRBTabControl.KRBTabControl)panel7).TabPages)
				{
					// Compares tab names with the type name of the form, so this finds the form
					// only when the tab was named after a form whose Name equals its class name.
					if (tabPageChildForm.Name != null && tabPageChildForm.Name == childForm.Name)
					{
						return true;
					}
				}
			}
			return false;
		}

		private Control findPanel7(Control pr)
		{
			if (pr != null)
			{
				if (pr.Name == "tabMain")
					return pr;
				else
				{
					Control par = pr.Parent;
					return findPanel7(par);
				}
			}
			else
				return null;
		}

		private void CYVATRA_BaseForm_KeyDown(object sender, KeyEventArgs e)
		{
			string moduleID = this.Name;
			// The page lookup runs on every key press, and F1 then uses it as the help topic.
			string modulePage = GetPageNo(moduleID);

			if (e.KeyCode == Keys.F1)
			{
				// The .chm help file is expected in the application's startup folder.
				Help.ShowHelp(this, Application.StartupPath + "\\预约管理用户手册.chm", modulePage);
			}
		}

		private string GetPageNo(string moduleID)
		{
			try
			{
				XmlDocument oDom = new XmlDocument();
				// The menu config is read from a log folder under the startup path.
				oDom.Load(Application.StartupPath + "/log/menu.config");
				XmlNode oConf = oDom.SelectSingleNode("/configuration");
				// Children are scanned in order: the first node with a matching moduleID gives its
				// modulePage. A node without attributes, such as a comment, or without either
				// attribute, ends the scan with an empty string.
				foreach (XmlNode oNode in oConf.ChildNodes)
				{
					if (oNode.Attributes == null) return string.Empty;
					if (oNode.Attributes["moduleID"] == null) return string.Empty;
					if (oNode.Attributes["modulePage"] == null) return string.Empty;
					if (oNode.Attributes["moduleID"].Value.ToString() == moduleID) return oNode.Attributes["modulePage"].Value.ToString();
				}

				return string.Empty;
			}
			catch (Exception)
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// 递归寻找窗体中所有按钮。
		/// </summary>
		/// <param name="ctc">窗体集合</param>
		/// <param name="items">返回按钮列表</param>
		private void GetFormButtons(Control.ControlCollection ctc, ref List<Button> items)
		{
			// Depth-first: a control's descendants are added before the control itself. Both
			// matches use the exact full type name, so subclasses are not collected.
			foreach (Control ctrl in ctc)
			{
				if (ctrl.HasChildren)
				{
					GetFormButtons(ctrl.Controls, ref items);
				}
				if (ctrl.GetType().ToString().Equals("System.Windows.Forms.Button"))
				{
					Button btn = ctrl as Button;
					items.Add(btn);
				}
				if (ctrl.GetType().ToString().Equals("VELTALIX.Framework.Controls.LYButton"))
				{
					LYButton btn = ctrl as LYButton;
					items.Add(btn);
				}
			}
		}
		#endregion

	}

}
