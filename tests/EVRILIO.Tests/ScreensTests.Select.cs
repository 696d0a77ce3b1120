/*
 * Tests the selection dialogs against rows each test inserts with Execute. The pattern is the same
 * in each: seed rows, open the dialog, set filter controls by field name, run handlers with Click,
 * then read the grid, tree or check boxes and the values the dialog exposes after its confirm
 * handler. Each test's ids carry its own tag, such as H31 or H40, and its filters and Single
 * lookups match on those. Some tests delete their employee or user rows at the end, while the
 * others leave their inserts in place. messages is asserted empty, or equal to the expected
 * prompt.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using EVRILIO.UI.Common;
using EVRILIO.UI.Common.Dialog;
using VELTALIX.Framework.Controls;
using Xunit;

namespace EVRILIO.Tests
{
    /// <summary>The selection dialogs (menu group 选择): their queries and what they hand back.</summary>
    public partial class ScreensTests
    {
        [Fact]
        public void DealerDialogFiltersByNameCodeAndProvince()
        {
            // Two provinces each hold one enabled dealer. The relation rows, with tree_type '0'
            // and org_belong_type '1', link each dealer into the org tree.
            Execute("insert into t_mdm_org_province (province_id, province_code, province_name, order_no) values ('PH31', 'PH31', '省H31', 1), ('PH32', 'PH32', '省H32', 2)");
            Execute("insert into t_mdm_org_dlr (dlr_id, dlr_code, dlr_short_name, province_id, is_enable) values ('DH31', 'SELH31', '甲选择店', 'PH31', '1'), ('DH32', 'SELH32', '乙选择店', 'PH32', '1')");
            Execute("insert into t_mdm_org_relation_real (org_tree_id, tree_type, org_belong_type, link_id) values ('TH31', '0', '1', 'DH31'), ('TH32', '0', '1', 'DH32')");
            using (CYVATRA_DealerQuery dialog = Open(new CYVATRA_DealerQuery()))
            {
                C1FlexGrid grid = Field<C1FlexGrid>(dialog, "lyFlexGrid1");
                // A name fragment alone matches only 甲选择店.
                Field<Control>(dialog, "lyTextBox21").Text = "甲选择";
                Click(dialog, "lyButton1_Click");
                Assert.Equal(new[] { "DH31" }, DealerIds(grid));

                // 选择店 matches both names, so the code SELH32 in lyTextBox22 narrows the result to
                // DH32; the name and code filters combine.
                Field<Control>(dialog, "lyTextBox21").Text = "选择店";
                Field<Control>(dialog, "lyTextBox22").Text = "SELH32";
                Click(dialog, "lyButton1_Click");
                Assert.Equal(new[] { "DH32" }, DealerIds(grid));

                // With the code cleared and province PH31 checked, only DH31 remains, the one
                // dealer in that province.
                Field<Control>(dialog, "lyTextBox22").Text = "";
                Field<LYDropDownList2>(dialog, "lyDropDownList22").SetCheckedItems(new List<object> { "PH31" });
                Click(dialog, "lyButton1_Click");
                Assert.Equal(new[] { "DH31" }, DealerIds(grid));

                // The first data row is selected before the lyButton2 handler. The dialog then
                // exposes the chosen dealer's code in resCode and its row in resTable.
                grid.Row = grid.Rows.Fixed;
                Click(dialog, "lyButton2_Click");
                Assert.Empty(messages);
                Assert.Equal("SELH31", dialog.resCode);
                Assert.Equal("甲选择店", dialog.resTable.Rows[0]["DLR_SHORT_NAME"]);
            }
        }

        [Fact]
        public void EmployeeDialogListsAnEmployeeUnderItsDealerAndHandsItBack()
        {
            // DH33's parent_dlr_id is HOST, the same dealer id passed to the dialog constructor
            // below.
            Execute("insert into t_mdm_org_dlr (dlr_id, dlr_code, dlr_short_name, parent_dlr_id) values ('DH33', 'H33', '员工店H33', 'HOST')");
            Execute("insert into t_mdm_org_employee (emp_id, emp_code, emp_name, dlr_id, dept_id) values ('EH33', 'EH33', '李四', 'DH33', 'D001')");
            Execute("insert into t_mdm_org_station (station_id, station_code, station_name) values ('STH33', 'STH33', '销售顾问')");
            // The employee reaches the position through a chain: employee_station to station
            // STH33, then position_detail to position POH33, whose code H33POS is the
            // constructor's last argument.
            Execute("insert into t_mdm_org_employee_station (emp_station_id, emp_id, station_id, dlr_id, station_type) values ('ESH33', 'EH33', 'STH33', 'DH33', '1')");
            Execute("insert into t_cyvatra_sys_position (position_id, position_code, position_name) values ('POH33', 'H33POS', '销售顾问')");
            Execute("insert into t_cyvatra_sys_position_detail (position_detail_id, position_id, station_id) values ('PDH33', 'POH33', 'STH33')");
            using (CYVATRA_QueryEmployee dialog = Open(new CYVATRA_QueryEmployee("销售顾问", "HOST", "1", "H33POS")))
            {
                TreeView tree = Field<TreeView>(dialog, "treeView1");
                // The tree's top level holds exactly one dealer node, and under it exactly one
                // employee node; that node is selected before the confirm handler.
                TreeNode dealer = tree.Nodes.Cast<TreeNode>().Single();
                Assert.Equal("员工店H33", dealer.Text);
                tree.SelectedNode = dealer.Nodes.Cast<TreeNode>().Single();
                Click(dialog, "lyButton1_Click");
                Assert.Empty(messages);
                // resValue carries the selected employee's emp_id and resDept its dept_id.
                Assert.Equal("EH33", dialog.resValue);
                Assert.Equal("D001", dialog.resDept);
            }
            // Only the employee row is removed after the dialog closes; the dealer, station and
            // position rows stay.
            Execute("delete from t_mdm_org_employee where emp_id = 'EH33'");
        }

        [Fact]
        public void EmployeeSelectPagesTheEmployeesOfTheOrganisation()
        {
            // Employee EH35 has user UH35 and belongs to org OH35, whose link_id is the dealer
            // DH35. The relation row links the org, not the dealer, into the tree.
            Execute("insert into t_mdm_org_employee (emp_id, emp_code, emp_name, dlr_id, dlr_code, dept_id) values ('EH35', 'EH35', '王五H35', 'DH35', 'H35', 'D001')");
            Execute("insert into t_eap_sys_user (user_id, user_name, emp_id, dlr_id) values ('UH35', 'wangwu35', 'EH35', 'DH35')");
            Execute("insert into t_mdm_org_info (org_id, org_code, org_name, org_type, link_id) values ('OH35', 'H35', '组织H35', '2', 'DH35')");
            Execute("insert into t_mdm_org_relation_real (org_tree_id, tree_type, org_belong_type, link_id) values ('TOH35', '0', '1', 'OH35')");
            using (FrmEmplyoeeSelect dialog = Open(new FrmEmplyoeeSelect("", false)))
            {
                // Searching by the employee's name yields one row, whose org_name is the 组织H35
                // seeded in t_mdm_org_info.
                Field<Control>(dialog, "lyTextBox21").Text = "王五H35";
                Click(dialog, "lyButton1_Click");
                C1FlexGrid grid = Field<C1FlexGrid>(dialog, "lyFlexGrid1");
                Assert.Empty(messages);
                Assert.Equal(grid.Rows.Fixed + 1, grid.Rows.Count);
                Assert.Equal("组织H35", grid[grid.Rows.Fixed, "org_name"]);
                // Picking the first data row and running lyButton3 sets selEmpID to the employee
                // id. It sets selOrgID to DH35, the dealer id, not the org id OH35.
                grid.Row = grid.Rows.Fixed;
                Click(dialog, "lyButton3_Click");
                Assert.Empty(messages);
                Assert.Equal("EH35", dialog.selEmpID);
                Assert.Equal("DH35", dialog.selOrgID);
            }
            // The user row is deleted before the employee row; the org and relation rows remain.
            Execute("delete from t_eap_sys_user where user_id = 'UH35'");
            Execute("delete from t_mdm_org_employee where emp_id = 'EH35'");
        }

        [Fact]
        public void AreaDealerDialogGroupsDealersUnderBigAndSmallArea()
        {
            Execute("insert into t_mdm_org_big_area (big_area_id, big_area_code, big_area_name) values ('BAH34', 'BAH34', '大区H34')");
            Execute("insert into t_mdm_org_small_area (small_area_id, small_area_code, small_area_name, big_area_id) values ('SAH34', 'SAH34', '小区H34', 'BAH34')");
            // Dealer DH34 sits under small area SAH34 inside big area BAH34, and its brand NISSAN
            // matches the constructor argument.
            Execute("insert into t_mdm_org_dlr (dlr_id, dlr_code, dlr_short_name, big_area_id, small_area_id, car_brand_code, is_enable) values ('DH34', 'H34', '区域店H34', 'BAH34', 'SAH34', 'NISSAN', '1')");
            Execute("insert into t_mdm_org_relation_real (org_tree_id, tree_type, org_belong_type, link_id) values ('TH34', '0', '1', 'DH34')");
            using (CYVATRA_DealerQueryByArea dialog = Open(new CYVATRA_DealerQueryByArea("NISSAN")))
            {
                Assert.Empty(messages);
                // The dialog names its check boxes CheckBox_ plus the big-area id and dlrCheckBox_
                // plus the dealer id. Find with true searches nested controls, and Single requires
                // exactly one of each.
                Assert.Equal("大区H34", dialog.Controls.Find("CheckBox_BAH34", true).Single().Text);
                Assert.Equal("区域店H34", dialog.Controls.Find("dlrCheckBox_DH34", true).Single().Text);
            }
        }

        [Fact]
        public void PrepaymentTransferListsTheSubAccountsAndHandsBackTheOneGivenAnAmount()
        {
            // Account AH36 of dealer HOST has balance 500, customer CUH36, and two balance rows:
            // 300 under business type 1 and 200 under type 2.
            Execute("insert into t_fi_bu_collect_account (account_id, account_code, account_name, account_balance, dlr_id) values ('AH36', 'ACH36', '预收款H36', 500, 'HOST')");
            Execute("insert into t_fi_bu_collect_cust (cust_account_id, cust_id, cust_name, account_id, dlr_id) values ('CAH36', 'CUH36', '客户H36', 'AH36', 'HOST')");
            Execute("insert into t_fi_bu_collect_balance (balance_id, account_id, business_type, account_balance, dlr_id) values ('BH36', 'AH36', '1', 300, 'HOST'), ('BH36B', 'AH36', '2', 200, 'HOST')");
            // The input names the customer, gathering item 1, a should-pay amount of 100, the
            // dealer and the bill number.
            IDictionary<string, string> input = new Dictionary<string, string> { { "Cust_ID", "CUH36" }, { "Gathering_Item_Code", "1" }, { "ShouldAmount", "100" }, { "DLR_ID", "HOST" }, { "BillNo", "BILLH36" } };
            using (CYVATRA_PreGatherMoneyTransfer dialog = Open(new CYVATRA_PreGatherMoneyTransfer(input)))
            {
                C1FlexGrid grid = Field<C1FlexGrid>(dialog, "lyFlexGrid1");
                Assert.Equal("正常", Field<Control>(dialog, "lyLabel2").Text);
                // Both balance rows are listed, and the test does not rely on their order: the row
                // holding BH36 is found by its BALANCE_ID.
                Assert.Equal(grid.Rows.Fixed + 2, grid.Rows.Count);
                int row = Enumerable.Range(grid.Rows.Fixed, 2).Single(r => "BH36".Equals(grid[r, "BALANCE_ID"]));

                // 100 typed into the first account's 转出金额 (column 4), the other left unticked.
                Click(dialog, "lyFlexGrid1_BeforeEdit", new RowColEventArgs(row, 4));
                // The value is written between the BeforeEdit and AfterEdit handlers, so the
                // AfterEdit handler sees 100 in SHOULD_BALANCE.
                grid[row, "SHOULD_BALANCE"] = "100";
                Click(dialog, "lyFlexGrid1_AfterEdit", new RowColEventArgs(row, 4));
                // Saving puts only the row given an amount into Result. That one line carries the
                // balance id BH36 as COLLECT_DETIAL_ID and the typed 100 as Change_Amount.
                Click(dialog, "lyButtonSave_Click");
                DataRow line = Assert.Single(dialog.Result.Rows.Cast<DataRow>());
                Assert.Equal("BH36", line["COLLECT_DETIAL_ID"]);
                Assert.Equal("100", line["Change_Amount"]);
            }
        }

        /// <summary>
        /// Reads DLR_ID from every data row below the fixed rows, in grid order. For example, with
        /// 1 fixed row and 3 rows in all, it reads rows 1 and 2. Comparing the array with
        /// Assert.Equal therefore checks the order as well.
        /// </summary>
        private static string[] DealerIds(C1FlexGrid grid)
        {
            return Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Select(r => (string)grid[r, "DLR_ID"]).ToArray();
        }

        [Fact]
        public void CitySearchPressedAgainMovesTheHighlightToTheNextMatch()
        {
            Execute("insert into t_mdm_org_province (province_id, province_code, province_name, order_no) values ('PH40', 'PH40', '省四十', 1)");
            // Two enabled cities in province PH40 both contain H40 in their names, with order_no 1
            // and 2.
            Execute("insert into t_mdm_org_city (city_id, city_code, city_name, province_id, is_enable, order_no) values ('CH40A', 'CH40A', '甲市H40', 'PH40', '1', 1), ('CH40B', 'CH40B', '乙市H40', 'PH40', '1', 2)");
            using (CYVATRA_CityQuery dialog = Open(new CYVATRA_CityQuery()))
            {
                Field<Control>(dialog, "txtCondition").Text = "H40";
                // The first press highlights the first match and the second press moves on, so
                // 甲市H40 ends black and 乙市H40 red.
                Click(dialog, "lyButton4_Click");
                Click(dialog, "lyButton4_Click");
                Control[] cities = new[] { "dlrCheckBox_CH40A", "dlrCheckBox_CH40B" }.Select(n => dialog.Controls.Find(n, true).Single()).ToArray();
                Assert.Equal(new[] { System.Drawing.Color.Black, System.Drawing.Color.Red }, cities.Select(c => c.ForeColor).ToArray());

                // A new text with no match clears the highlight.
                Field<Control>(dialog, "txtCondition").Text = "无此城H40";
                Click(dialog, "lyButton4_Click");
                Assert.DoesNotContain(cities, c => c.ForeColor == System.Drawing.Color.Red);
            }
            // The one message expected is 未找到对应的城市名, from the non-matching search; the two
            // matching searches add none.
            Assert.Equal(new[] { "未找到对应的城市名" }, messages);
        }

        [Fact]
        public void AreaDealerDialogRequeriedToNoDealersIsActivatedAgain()
        {
            Execute("insert into t_mdm_org_big_area (big_area_id, big_area_code, big_area_name) values ('BAH41', 'BAH41', '大区H41')");
            Execute("insert into t_mdm_org_small_area (small_area_id, small_area_code, small_area_name, big_area_id) values ('SAH41', 'SAH41', '小区H41', 'BAH41')");
            // This dealer has org_type 2, and its relation row uses tree_type 41, the dialog's
            // second constructor argument.
            Execute("insert into t_mdm_org_dlr (dlr_id, dlr_code, dlr_short_name, big_area_id, small_area_id, car_brand_code, org_type, is_enable) values ('DH41', 'H41', '区域店H41', 'BAH41', 'SAH41', 'NISSAN', '2', '1')");
            Execute("insert into t_mdm_org_relation_real (org_tree_id, tree_type, org_belong_type, link_id) values ('TH41', '41', '1', 'DH41')");
            using (CYVATRA_DealerQueryByArea dialog = Open(new CYVATRA_DealerQueryByArea("NISSAN", "41", null)))
            {
                // The big-area box exists at load. Setting dlrType to 1 and requerying with
                // lyButton5 removes it, because the only seeded dealer has org_type 2.
                Assert.Single(dialog.Controls.Find("CheckBox_BAH41", true));
                Field<LYCombox2>(dialog, "dlrType").SelectedValue = "1";
                Click(dialog, "lyButton5_Click");
                Assert.Empty(dialog.Controls.Find("CheckBox_BAH41", true));
                // Activated is fired on the emptied dialog; the test passes when it throws nothing
                // and leaves no message.
                Click(dialog, "CYVATRA_DealerQueryByArea_Activated");
            }
            Assert.Empty(messages);
        }

        [Fact]
        public void EmployeeDialogListsADealerWhoseIdEndsAnotherDealersId()
        {
            // The two dealers share a short name, and their ids differ only by a leading 1, so
            // DH38 is a suffix of 1DH38.
            Execute("insert into t_mdm_org_dlr (dlr_id, dlr_code, dlr_short_name, parent_dlr_id) values ('1DH38', 'H38A', '员工店H38', 'HOST'), ('DH38', 'H38B', '员工店H38', 'HOST')");
            Execute("insert into t_mdm_org_employee (emp_id, emp_code, emp_name, dlr_id, dept_id) values ('EH38A', 'EH38A', '赵一', '1DH38', 'D001'), ('EH38B', 'EH38B', '钱二', 'DH38', 'D001')");
            Execute("insert into t_mdm_org_station (station_id, station_code, station_name) values ('STH38', 'STH38', '销售顾问')");
            // Each dealer has one employee on station STH38, which ties to position H38POS.
            Execute("insert into t_mdm_org_employee_station (emp_station_id, emp_id, station_id, dlr_id, station_type) values ('ESH38A', 'EH38A', 'STH38', '1DH38', '1'), ('ESH38B', 'EH38B', 'STH38', 'DH38', '1')");
            Execute("insert into t_cyvatra_sys_position (position_id, position_code, position_name) values ('POH38', 'H38POS', '销售顾问')");
            Execute("insert into t_cyvatra_sys_position_detail (position_detail_id, position_id, station_id) values ('PDH38', 'POH38', 'STH38')");
            using (CYVATRA_QueryEmployee dialog = Open(new CYVATRA_QueryEmployee("销售顾问", "HOST", "1", "H38POS")))
            {
                TreeView tree = Field<TreeView>(dialog, "treeView1");
                // Each dealer node, named by its dealer id, holds exactly one employee node, its
                // own: EH38A under 1DH38 and EH38B under DH38.
                Assert.Equal(new[] { "1DH38:EH38A", "DH38:EH38B" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Name + ":" + n.Nodes.Cast<TreeNode>().Single().Name).ToArray());
            }
            Assert.Empty(messages);
            // Only the two employees are deleted afterwards.
            Execute("delete from t_mdm_org_employee where emp_id in ('EH38A', 'EH38B')");
        }
    }
}
