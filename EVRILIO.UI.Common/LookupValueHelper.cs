/*
 * Collects lookup bindings as deferred actions, so controls can be registered before any lookup
 * data is read. BindingData then runs them in registration order, and each run queries the lookup
 * values afresh, so calling it again rebinds everything.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using EVRILIO.CacheData.COMMON;
using VELTALIX.Framework.Controls;

namespace EVRILIO.UI.Common
{
    /// <summary>
    /// 值列表绑定：先登记下拉框或表格列与值列表类型，再由 BindingData 一次绑定
    /// </summary>
    public class LookupValueHelper
    {
        /// <summary>
        /// Each action captures the arguments of one AddSetting call.
        /// </summary>
        private readonly List<System.Action> settings = new List<System.Action>();

        /// <summary>下拉框绑定值列表（值为编码，显示为名称）</summary>
        public void AddSetting(LYCombox2 combox, string typeCode, bool addEmptyRow, DDL_First_Item_Type fit, string filter)
        {
            // Binds CODE as the value and NAME as the displayed text, with an optional first item
            // of the chosen kind.
            settings.Add(() => FormHelper.BindCombox(combox, CYVATRALookupValue.GetSingleTypeValue(typeCode, filter, null),
                "CODE", "NAME", addEmptyRow, fit));
        }

        /// <summary>表格列按值列表把编码显示为名称</summary>
        public void AddSetting(LYFlexGrid grid, string typeCode, string colName, bool addEmptyRow, DDL_First_Item_Type fit, string filter)
        {
            settings.Add(() =>
            {
                IDictionary map = new Hashtable();
                foreach (DataRow row in CYVATRALookupValue.GetSingleTypeValue(typeCode, filter, null).Rows)
                    map[row["CODE"].ToString()] = row["NAME"].ToString();
                grid.Cols[colName].DataMap = map;
            });
        }

        public void BindingData()
        {
            foreach (System.Action setting in settings)
                setting();
        }
    }
}
