/*
 * Shows a dialog that lets the user pick one or several employees grouped under their dealers. On
 * load, the filters given to the constructor are sent to an IEmployeeInfo service resolved from
 * the container. The returned rows become a two-level tree of dealer nodes with employee children.
 * Pressing Enter in the text box moves the selection to the first node whose text matches, and in
 * multi-select mode clicks cascade check states down to children and up to the parent. Confirming
 * writes the chosen names, ids and department ids into the public res fields and closes with
 * DialogResult.OK, so callers read those fields after the dialog returns.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using EVRILIO.Tools;
using System.Data.SqlClient;
using EVRILIO.Interface.Common;
using VELTALIX.TEC.Framework.Component.Container;

namespace EVRILIO.UI.Common.Dialog
{
    public partial class CYVATRA_QueryEmployee : Form
    {
        #region 字段
        /// <summary>
        /// Result fields read by the caller after confirmation. In multi-select mode each holds a
        /// comma-joined list in tree order.
        /// </summary>
        public string resTxt = string.Empty;
        public string resValue = string.Empty;
        public string resDept = string.Empty;
        /// <summary>
        /// Filters sent to the employee service on load as EMP_TYPE, DLR_ID and POSITION_CODE.
        /// employeeType also becomes part of the group box caption.
        /// </summary>
        private string employeeType = string.Empty;
        private string dlrID = string.Empty;
        private string positionCode = string.Empty;
        /// <summary>
        /// "1" means single select with no checkboxes, and any other value turns checkboxes on.
        /// Cascading on click tests for "2" specifically, so a value such as "3" shows checkboxes
        /// and collects checked nodes but does not cascade.
        /// </summary>
        string selType = string.Empty;
        /// <summary>
        /// When false, the load request adds ENABLED = "1" to the filter.
        /// </summary>
        bool isEnabled = true;
        /// <summary>
        /// When false, the loaded rows are narrowed to the current user's dealer.
        /// </summary>
        bool isView = true;
        /// <summary>
        /// Last text searched with Enter, used to ignore a repeated identical search.
        /// </summary>
        private string searchTxt = string.Empty;
        #endregion

        #region 构造
        public CYVATRA_QueryEmployee()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="EmpType">员工类型</param>
        /// <param name="DLRID">员工归属的经销商</param>
        /// <param name="SelType">单选和多选</param>
        /// <param name="PositionCode">岗位</param>
        public CYVATRA_QueryEmployee(string EmpType, string DLRID, string SelType, string PositionCode)
        {
            InitializeComponent();
            employeeType = EmpType;
            dlrID = DLRID;
            selType = SelType;
            positionCode = PositionCode;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="EmpType">员工类型</param>
        /// <param name="DLRID">员工归属的经销商</param>
        /// <param name="SelType">单选和多选</param>
        /// <param name="PositionCode">岗位</param>
        /// <param name="isAll">是否列出所有</param>
        public CYVATRA_QueryEmployee(string EmpType, string DLRID, string SelType, string PositionCode, bool isAll)
        {
            InitializeComponent();
            employeeType = EmpType;
            dlrID = DLRID;
            selType = SelType;
            positionCode = PositionCode;

            isEnabled = isAll;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="EmpType">员工类型</param>
        /// <param name="DLRID">员工归属的经销商</param>
        /// <param name="SelType">单选和多选</param>
        /// <param name="PositionCode">岗位</param>
        /// <param name="isAll">是否列出所有</param>
        /// <param name="isAllDLR">是否所有经销商</param>
        public CYVATRA_QueryEmployee(string EmpType, string DLRID, string SelType, string PositionCode, bool isAll, bool isAllDLR)
        {
            InitializeComponent();
            employeeType = EmpType;
            dlrID = DLRID;
            selType = SelType;
            positionCode = PositionCode;
            isEnabled = isAll;
            isView = isAllDLR;
            // Overrides SelType, so this overload always opens in multi-select mode with
            // checkboxes.
            selType = "2";
        }

        private void CYVATRA_QueryEmployee_Load(object sender, EventArgs e)
        {
            //获取模型信息
            IDictionary<string, string> strDC = new Dictionary<string, string>();
            strDC["DLR_ID"] = dlrID;
            strDC["EMP_TYPE"] = employeeType;
            strDC["POSITION_CODE"] = positionCode;
            if (isEnabled == false) strDC["ENABLED"] = "1"; //启用状态
            IEmployeeInfo EmpSvc = ContainerContext.Container.Resolve<IEmployeeInfo>();
            DataTable dt = EmpSvc.GetEmployeeRole(strDC);
            // The caption is the employee type followed by 选择; for example, type "Sales" gives
            // "Sales选择".
            lyGroupBox1.Text = employeeType + "选择";

            if (isView == false)
            {
                // Keeps only rows whose dlr_id equals the logged-in user's dealer. If no row
                // matches, the unfiltered table is kept, so this step never empties the tree.
                DataRow[] rows = dt.Select("dlr_id ='" + UserBusiInfo.DLR_ID + "'");
                if (rows.Length > 0)
                    dt = rows.CopyToDataTable();
            }

            LoadTree(dt);
        }

        #endregion

        #region 方法
        private void LoadTree(DataTable dt)
        {
            // Records each dealer already added as "id_name;" so membership can be tested by
            // substring.
            StringBuilder dlrList = new StringBuilder();

            //给树填充数据
            if (dt == null)
            {
                return;
            }


            // Maps a dealer id to its tree node so that later rows of the same dealer attach
            // employees under it.
            IDictionary<string, TreeNode> nodeDic = new Dictionary<string, TreeNode>();
            // Holds the employee ids added since the most recent new dealer node, and is cleared
            // each time a dealer node is created.
            List<string> childList = new List<string>();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                //添加经销商节点
                string dlrStr = dt.Rows[i]["dlr_id"].ToString().Trim() + "_" + dt.Rows[i]["dlr_name"].ToString().Trim();
                // Wrapping both sides in ";" makes the test match whole entries only. With the
                // list "12_East;", the key "2_East" becomes ";2_East;", which is not found in
                // ";12_East;", so a dealer whose id ends another id is not mistaken for it.
                if (!(";" + dlrList.ToString()).Contains(";" + dlrStr + ";"))
                {
                    dlrList.Append(dlrStr + ";");
                    TreeNode m_Node = new TreeNode();
                    m_Node.Text = dt.Rows[i]["dlr_name"].ToString();
                    m_Node.Name = dt.Rows[i]["dlr_id"].ToString();
                    treeView1.Nodes.Add(m_Node);
                    nodeDic.Add(dt.Rows[i]["dlr_id"].ToString(), m_Node);

                    TreeNode n_Node = new TreeNode();
                    //增加员工节点
                    n_Node.Text = dt.Rows[i]["emp_name"].ToString();
                    n_Node.Name = dt.Rows[i]["emp_id"].ToString();
                    // Tag carries the department id, which is read back as resDept on confirm.
                    n_Node.Tag = dt.Rows[i]["dept_id"].ToString();//加入部门，返回使用

                    childList.Clear();
                    childList.Add(dt.Rows[i]["emp_id"].ToString());
                    m_Node.Nodes.Add(n_Node);
                }
                else
                {
                    // An employee id already in childList is skipped, so repeated rows for that
                    // employee produce one node.
                    if (!childList.Contains(dt.Rows[i]["emp_id"].ToString()))
                    {
                        TreeNode m_Node = nodeDic[dt.Rows[i]["dlr_id"].ToString()];

                        TreeNode n_Node = new TreeNode();
                        //增加员工节点
                        n_Node.Text = dt.Rows[i]["emp_name"].ToString();
                        n_Node.Name = dt.Rows[i]["emp_id"].ToString();
                        n_Node.Tag = dt.Rows[i]["dept_id"].ToString();//加入部门，返回使用
                        m_Node.Nodes.Add(n_Node);
                        childList.Add(dt.Rows[i]["emp_id"].ToString());
                    }
                }

            }

            if (selType == "1")
            {
                treeView1.CheckBoxes = false;
            }
            else
            {
                treeView1.CheckBoxes = true;
            }
        }

        private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {

            if (selType == "2")
            {

                // Children are first set to the clicked node's state, and then the parent is
                // updated from its children.
                CheckChild(e.Node);
                CheckParent(e.Node);


            }

        }
        /// <summary>
        /// 选中的节点
        /// </summary>
        /// <param name="node"></param>
        /// <param name="isSingle"></param>
        /// <param name="dt"></param>
        private void GetCheckedNode(TreeNode node, bool isSingle, ref DataTable dt)
        {
            DataRow row;
            //单选
            if (isSingle)
            {
                if (node.Nodes.Count == 0)
                {
                    if (treeView1.SelectedNode == node)
                    {
                        SelectText = node.Text;
                        SelectValue = node.Name.ToString();

                        row = dt.NewRow();
                        row["SelectText"] = SelectText;
                        row["SelectValue"] = SelectValue;
                        dt.Rows.Add(row);
                    }
                }
                else
                {
                    foreach (TreeNode node1 in node.Nodes)
                    {
                        GetCheckedNode(node1, true, ref dt);
                    }
                }
            }
            else//多选
            {
                if (node.Nodes.Count == 0)
                {
                    if (node.Checked)
                    {

                        row = dt.NewRow();
                        row["SelectText"] = node.Text;
                        row["SelectValue"] = node.Name.ToString();
                        dt.Rows.Add(row);
                    }
                }
                else
                {
                    foreach (TreeNode node1 in node.Nodes)
                    {
                        GetCheckedNode(node1, false, ref dt);
                    }
                }
            }

        }
        /// <summary>
        /// 级联选择父节点
        /// </summary>
        /// <param name="node"></param>
        private void CheckParent(TreeNode node)
        {
            // The parent becomes checked when at least one child is checked. It is never unchecked
            // here, so unchecking the last child leaves the dealer checked.
            if (node.Parent != null)
            {
                int i = 0;
                foreach (TreeNode node1 in node.Parent.Nodes)
                {
                    if (node1.Checked) i++;
                }
                if (i > 0) node.Parent.Checked = true;
            }
        }

        /// <summary>
        /// 级联选择子节点
        /// </summary>
        /// <param name="node"></param>
        private void CheckChild(TreeNode node)
        {
            // Copies this node's Checked state to every descendant depth-first. Leaf nodes end the
            // recursion.
            if (node.Nodes.Count != 0)
            {
                foreach (TreeNode node1 in node.Nodes)
                {
                    node1.Checked = node.Checked;
                    CheckChild(node1);
                }
            }
        }
        #endregion

        private void lyTextBox21_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the Enter key starts a search.
            if (e.KeyCode == Keys.Return)
            {
                EnterGetNode();
            }
        }

        private void EnterGetNode()
        {
            // Pressing Enter again with unchanged text does nothing, so repeated presses do not
            // advance to later matches.
            if (searchTxt == textBox1.Text) return;
            searchTxt = textBox1.Text;
            // Dealers are tested before their employees, and the first match in tree order wins. A
            // dealer match expands that dealer, while an employee match expands its dealer and
            // selects the employee. Focus then moves to the tree so the selection is visible.
            // Empty text matches nothing.
            foreach (TreeNode node in treeView1.Nodes)
            {
                if (textBox1.Text != string.Empty && node.Text.Contains(textBox1.Text))
                {
                    treeView1.SelectedNode = node;
                    node.Expand();
                    treeView1.Focus();
                    return;
                }
                else
                {
                    foreach (TreeNode node1 in node.Nodes)
                    {
                        if (textBox1.Text != string.Empty && node1.Text.Contains(textBox1.Text))
                        {
                            node.Expand();
                            treeView1.SelectedNode = node1;
                            treeView1.Focus();
                            return;
                        }
                    }
                }
            }
        }

        private void lyButton2_Click(object sender, EventArgs e)
        {
            // Closes without setting DialogResult, so a modal caller sees Cancel and the res
            // fields keep their previous values.
            Close();
        }

        private void lyButton1_Click(object sender, EventArgs e)
        {

            if (selType == "1")//单选
            {
                // Rejects no selection or a selected dealer node, since dealers sit at level 0.
                // Only an employee node can be returned.
                if (treeView1.SelectedNode == null || treeView1.SelectedNode == treeView1.Nodes[0] || treeView1.SelectedNode.Level == 0)
                {
                    CYVATRA_FrmMsgBox.Show("请选择员工", "信息提示", "");
                    return;
                }

                // Name holds emp_id and Tag holds dept_id, as set in LoadTree.
                resTxt = treeView1.SelectedNode.Text;
                resValue = treeView1.SelectedNode.Name;
                resDept = treeView1.SelectedNode.Tag == null ? "" : treeView1.SelectedNode.Tag.ToString();
            }
            else//多选
            {
                StringBuilder sb = new StringBuilder();
                StringBuilder sb1 = new StringBuilder();
                StringBuilder sb2 = new StringBuilder();
                // Walks only the two levels built by LoadTree and collects checked employee nodes.
                // A checked dealer adds nothing by itself.
                foreach (TreeNode node in this.treeView1.Nodes)
                {
                    foreach (TreeNode node1 in node.Nodes)
                    {
                        if (node1.Checked)
                        {
                            sb.Append(node1.Text + ",");
                            sb1.Append(node1.Name + ",");
                            sb2.Append((node1.Tag == null ? "" : node1.Tag.ToString()) + ",");
                        }
                    }
                }
                // Drops the trailing comma: checking "Li" and "Wang" gives "Li,Wang,", which is
                // trimmed to "Li,Wang". With nothing checked, the fields keep their previous
                // values and the dialog still closes with OK.
                if (sb.Length > 0) resTxt = sb.ToString().Substring(0, sb.ToString().Length - 1);
                if (sb1.Length > 0) resValue = sb1.ToString().Substring(0, sb1.ToString().Length - 1);
                if (sb2.Length > 0) resDept = sb2.ToString().Substring(0, sb2.ToString().Length - 1);
            }

            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void treeView1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double-click confirms only in single-select mode, going through the same checks as
            // the OK button.
            if (selType == "1")
                lyButton1_Click(sender, e);
        }
    }

    /// <summary>
    /// 经销商信息类
    /// </summary>
    public class DlRInfo
    {
        private string dLRID;
        /// <summary>
        /// Plain holder for a dealer id and name, with no logic beyond storing the values.
        /// </summary>
        public string DLRID
        {
            get { return dLRID; }
            set { dLRID = value; }
        }
        private string dLRName;
        public string DLRName
        {
            get { return dLRName; }
            set { dLRName = value; }
        }
    }

}
