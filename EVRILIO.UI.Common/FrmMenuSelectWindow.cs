/*
 * Shows the menu hierarchy in a tree and lets the user pick one menu item. On load, InitMenuToTree
 * fetches all menu rows through an IReadConfigSet resolved from the container. BuiltTreeNode then
 * nests the rows recursively under a synthetic root, linking them by Parent_Menu_ID.
 * Double-clicking a leaf or pressing Select copies the node's Name and Text into _Value and _Text
 * and sets DialogResult to OK. Cancel clears both values instead, so callers should read
 * SelectedValue and SelectedText only after an OK result.
 */
#region
using C1.Win.C1FlexGrid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using EVRILIO.Interface.Common;
using VELTALIX.TEC.Framework.Common.Container;
using VELTALIX.TEC.Framework.Component.Container;
using VELTALIX.Framework.Controls;
using EVRILIO.Tools;
using C1.Win.C1FlexGrid.Util;
#endregion

namespace EVRILIO.UI.Common
{
    public partial class FrmMenuSelectWindow : CYVATRA_BaseForm
    {

        #region Fields

        /// <summary>
        /// Filled on first read of the IReadConfigSet property and reused afterwards.
        /// </summary>
        private IReadConfigSet _IReadConfigSet;

        /// <summary>
        /// Holds the chosen node's Name, which is the Menu_ID, or "-1" for the root; _Text holds
        /// the node's caption.
        /// </summary>
        private string _Value = "";
        private string _Text = "";
        private IReadConfigSet mMenu;
        private DataTable menuData;
        private IIOCContainer mContainer = ContainerContext.Container;
        /// <summary>
        /// Position in this array is the numeric Menu_Type value that GetMenuTypeIndex returns for
        /// a code.
        /// </summary>
        private string[] menu_Type_Code = new string[] { "R", "M", "F", "CF", "L", "P", "CP", "SF", "CSF", "MD" };
        private string[] menu_Type_Name = new string[] { "根节点", "模块", "窗体", "子窗体", "分割线", "Web页面", "子页面", "简易框架窗体", "简易框架子窗体", "移动菜单" };

        #endregion

        #region
        public FrmMenuSelectWindow()
        {
            InitializeComponent();
        }

        public string SelectedValue
        {
            get { return _Value; }
        }

        public string SelectedText
        {
            get { return _Text; }
        }

        public IReadConfigSet IReadConfigSet
        {
            get
            {
                if (_IReadConfigSet == null)
                {
                    // Resolves by the registration name "IReadConfigSet", unlike InitMenuToTree,
                    // which resolves without a name.
                    _IReadConfigSet = ContainerContext.Container.Resolve<IReadConfigSet>("IReadConfigSet");
                }
                return _IReadConfigSet;
            }
        }

        #endregion

        #region

        private void InitMenuToTree()
        {
            tree_Menu.Nodes.Clear();
            mMenu = mContainer.Resolve<IReadConfigSet>();
            IDictionary<string, string> parameters = new Dictionary<string, string>();
            // An empty parameter dictionary passes no filters, so every menu row comes back.
            menuData = mMenu.QueryMenu(parameters);

            // A null result leaves the tree empty, because the nodes were already cleared above.
            if (menuData == null)
            {
                return;
            }
            BuiltTreeNode(null, 0);
        }

        private void BuiltTreeNode(TreeNode parentTreeNode, int level)
        {
            TreeNode tmpTreeNode = null;

            if (parentTreeNode == null)
            {
                // The synthetic root is named "-1", so rows with Parent_Menu_ID '-1' become its
                // children.
                tmpTreeNode = new TreeNode();
                tmpTreeNode.Name = "-1";
                tmpTreeNode.Text = "根节点";
                tmpTreeNode.Tag = Menu_Type.R;
                tmpTreeNode.ImageIndex = 0;
                tree_Menu.Nodes.Add(tmpTreeNode);
                BuiltTreeNode(tmpTreeNode, level + 1);
                // Expanding after the recursive call opens the root once its whole subtree exists.
                tmpTreeNode.Expand();
            }
            else
            {
                string expression = "Parent_Menu_ID='{0}'";
                if (parentTreeNode != null)
                {
                    expression = string.Format(expression, parentTreeNode.Name);
                }
                else
                {
                    expression = string.Format(expression, "-1");
                }
                //查询
                DataRow[] rows = menuData.Select(expression, "Menu_Order ASC");

                // No child rows means the parent is a leaf, which ends this branch of the
                // recursion.
                if (rows.Length == 0)
                {
                    return;
                }
                foreach (DataRow row in rows)
                {
                    tmpTreeNode = new TreeNode();
                    tmpTreeNode.Name = row["Menu_ID"].ToString();
                    tmpTreeNode.Text = row["Menu_Name"].ToString();
                    tmpTreeNode.ToolTipText = row["Menu_Order"].ToString();
                    // Contains also matches CF, SF and CSF, so every form-like type gets the form
                    // icon; F is tested before P.
                    if (row["Menu_Type"].ToString().Contains("F"))
                    {
                        tmpTreeNode.ImageIndex = PurviewTreeNodeImage.icon_form.GetHashCode();
                    }
                    else if (row["Menu_Type"].ToString().Contains("P") || row["Menu_Type"].ToString().Contains("MD") || row["Menu_Type"].ToString().Contains("MI") || row["Menu_Type"].ToString().Contains("MA"))
                    {
                        tmpTreeNode.ImageIndex = PurviewTreeNodeImage.icon_page.GetHashCode();
                    }
                    else
                    {
                        // Types with neither marker, such as M, L or R, fall back to image 1.
                        tmpTreeNode.ImageIndex = 1;
                    }
                    tmpTreeNode.SelectedImageIndex = tmpTreeNode.ImageIndex;
                    // The type text is mapped to an enum value; for example " cf " becomes "CF",
                    // which is index 3. An unknown code yields -1.
                    tmpTreeNode.Tag = Enum.ToObject(typeof(Menu_Type), GetMenuTypeIndex(row["Menu_type"].ToString()));

                    if (parentTreeNode != null)
                    {
                        parentTreeNode.Nodes.Add(tmpTreeNode);
                    }
                    else
                    {
                        tree_Menu.Nodes.Add(tmpTreeNode);
                    }
                    // Depth-first: each child's whole subtree is built before the next sibling is
                    // added.
                    BuiltTreeNode(tmpTreeNode, level + 1);
                    if (level < 1)
                    {
                        tmpTreeNode.ImageIndex = 0;
                        tmpTreeNode.Expand();
                    }
                }
            }

        }

        private int GetMenuTypeIndex(string menu_type)
        {
            // Upper-casing and trimming make the match ignore case and surrounding spaces; an
            // unknown code returns -1.
            menu_type = menu_type.ToUpper();
            for (int i = 0; i < menu_Type_Code.Length; i++)
            {
                if (menu_Type_Code[i].Equals(menu_type.Trim()))
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion

        private void FrmMenuSelectWindow_Load(object sender, EventArgs e)
        {
            InitMenuToTree();
        }

        /// <summary>
        /// 双击叶子节点时选中并关闭窗体，父节点不做处理
        /// </summary>
        private void tree_Menu_DoubleClick(object sender, EventArgs e)
        {
            if (tree_Menu.SelectedNode == null)
            {
                return;
            }
            // Nodes with children are ignored, so a double-click only selects leaves.
            if (tree_Menu.SelectedNode.Nodes.Count > 0)
            {
                return;
            }
            _Text = tree_Menu.SelectedNode.Text;
            _Value = tree_Menu.SelectedNode.Name;
            // Setting DialogResult closes a form shown with ShowDialog and hands OK back to the
            // caller.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Unlike a double-click, the button accepts any selected node, including parents and the
        /// "-1" root.
        /// </summary>
        private void btn_Select_Click(object sender, EventArgs e)
        {
            if (tree_Menu.SelectedNode == null)
            {
                return;
            }
            _Text = tree_Menu.SelectedNode.Text;
            _Value = tree_Menu.SelectedNode.Name;
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 关闭清空列表
        /// </summary>
        private void FrmMenuSelectWindow_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Any result other than OK wipes the selection, so a cancelled dialog never returns
            // stale values.
            if ((this.DialogResult != DialogResult.OK))
            {
                _Text = "";
                _Value = "";
                this.DialogResult = DialogResult.Cancel;
            }
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            // Reuses the closing logic with null arguments, which clears both values and sets
            // DialogResult to Cancel.
            FrmMenuSelectWindow_FormClosed(null, null);
        }

    }
}
