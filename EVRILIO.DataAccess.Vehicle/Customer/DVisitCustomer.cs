/*
 * Serves customer-visit data for the vehicle module: it adds, updates and queries visit
 * appointments, visit result records and guidance results, and returns a fixed demo table of
 * appointments. Each write method first checks required `#KEY#` entries in `dicParam`, gathers
 * every failure into one `DataAccessException` message, and only then runs a statement named by a
 * config path through `DBHelper.UpdateDataInfo` inside the caller's `DbTransaction`. A write
 * result of zero or less becomes a `ConcurrencyException`. Several methods write generated values
 * (IDs, codes, audit fields) back into the caller's `dicParam` before the statement runs, so the
 * same dictionary both carries input and binds parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common; //用于DbTransaction
using EVRILIO.Tools;


namespace EVRILIO.DataAccess.Vehicle.Customer
{
    /// <summary>
    /// 客户-客户回访
    /// </summary>
    public class DVisitCustomer
    {
        #region 数据表结构

        /// <summary>
        /// Backing field for `_DataTableHelper`; it stays null until the property is first read.
        /// </summary>
        private DataTableHelper __DataTableHelper;

        //声明对象
        public DataTableHelper _DataTableHelper
        {
            // The first read creates the helper and later reads reuse that same instance, so
            // callers never see null.
            get
            {
                //new一个新对象
                if (__DataTableHelper == null)
                {
                    __DataTableHelper = new DataTableHelper();
                }

                return __DataTableHelper;
            }
        }

        #endregion

        /// <summary>
        /// 查询出来本月客户活动计划清单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryVisitAppointment(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            //返回值
            IDictionary<string, object> result = new Dictionary<string, object>();
            #region 返回datatable对象
            // Ignores `tran` and `dicParam` and returns a fixed table under the key
            // "#dtVisitAppointment#". The second argument joins three rows with "$", and each row
            // holds 13 comma-separated values in the same order as the 13 column names in the
            // first argument, so a value that contains a comma or "$" would shift the columns.
            result["#dtVisitAppointment#"] = _DataTableHelper.BuildDatatableStructure(
                "VISIT_APPOINTME_ID,ROWID,ACTION_STATE,ACTION_STATE_NAME,DLR_SHORT_NAME,CA_NAME,ACTION_TYPE_BIG_NAME,ACTION_TYPE_SMALL_NAME,NEXT_VISIT_DATE,CUST_NAME,CUST_CLASS_NAME,INTENT_LEVEL,PHONE",
                "0E631068237B452C878BB04BF8CB8DD7,1,0,未完成,示例专营A店,李明,保有回访,H级意向回访,2014-05-31,示例旅行社,公司,H,010-00000001" + //第一行数据:
            "$" + "83F68E223AE2457983FE241E57AF79A0,2,0,未完成,示例专营B店,陈芳,关怀活动,生日问候,2014-06-11,赵伟,个人,A,13800000000" + //第二行数据:
            "$" + "B70E68FC66F2443BBE725C5A7C8BC09D,3,1,已完成,示例专营C店,刘洋,市场活动,订单促进,2014-06-21,示例信息技术有限公司,公司,H,010-00000002"
            ); //第三行数据:
            #endregion
            return result;
        }
      

        /// <summary>
        /// 实现: 添加客户回访计划
        /// 参数条件：
        ///    回访记录ID[#VISIT_RESULT_ID#]不能为空
        ///   意向客户ID[#CUST_INTENT_ID#]不能为空
        ///   专营店ID[#DLR_ID#]不能为空
        ///   下次回访日期[#NEXT_VISIT_DATE#]不能为空
        ///   下次跟踪内容[#NEXT_TRACK_CONTENT#]不能为空
        ///   下次回访方式[#NEXT_VISIT_MODE#]不能为空
        ///   创建人[#CREATOR]不能为空
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string AddVisitAppointment(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The new ID is generated and stored in `dicParam` before validation, so the insert
            // statement can bind it and the caller gets the same value back. The caller's
            // dictionary therefore gains this key even when validation then throws.
            string _VISIT_APPOINTME_ID = StringHelper.GetGUID();
            dicParam["#VISIT_APPOINTME_ID#"] = _VISIT_APPOINTME_ID;

            #region 验证数据
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // Each check treats a missing key and an empty value the same way and appends
            // "message;" plus "$" instead of throwing at once. For example, a call missing both
            // `#DLR_ID#` and `#CREATOR#` yields one exception whose text is
            // "专营店ID[#DLR_ID#]不能为空;$创建人[#CREATOR#]不能为空;$".
            if (!dicParam.ContainsKey("#VISIT_RESULT_ID#") || string.IsNullOrEmpty(dicParam["#VISIT_RESULT_ID#"]))
            {
                builder.Append("回访记录ID[#VISIT_RESULT_ID#]不能为空;");
                builder.Append("$");
            }
            if (!dicParam.ContainsKey("#CUST_INTENT_ID#") || string.IsNullOrEmpty(dicParam["#CUST_INTENT_ID#"]))
            {
                builder.Append("意向客户ID[#CUST_INTENT_ID#]不能为空;");
                builder.Append("$");
            }
            if (!dicParam.ContainsKey("#DLR_ID#") || string.IsNullOrEmpty(dicParam["#DLR_ID#"]))
            {
                builder.Append("专营店ID[#DLR_ID#]不能为空;");
                builder.Append("$");
            }
            if (!dicParam.ContainsKey("#NEXT_VISIT_DATE#") || string.IsNullOrEmpty(dicParam["#NEXT_VISIT_DATE#"]))
            {
                builder.Append("下次回访日期[#NEXT_VISIT_DATE#]不能为空;");
                builder.Append("$");
            }
            if (!dicParam.ContainsKey("#NEXT_TRACK_CONTENT#") || string.IsNullOrEmpty(dicParam["#NEXT_TRACK_CONTENT#"]))
            {
                builder.Append("下次跟踪内容[#NEXT_TRACK_CONTENT#]不能为空;");
                builder.Append("$");
            }
            if (!dicParam.ContainsKey("#NEXT_VISIT_MODE#") || string.IsNullOrEmpty(dicParam["#NEXT_VISIT_MODE#"]))
            {
                builder.Append("下次回访方式[#NEXT_VISIT_MODE#]不能为空;");
                builder.Append("$");
            }
            if (!dicParam.ContainsKey("#CREATOR#") || string.IsNullOrEmpty(dicParam["#CREATOR#"]))
            {
                builder.Append("创建人[#CREATOR#]不能为空;");
                builder.Append("$");
            }
            // Throws only after every check has run, so the message lists all problems together; a
            // non-empty builder is the single signal of failure.
            if (builder.Length > 0)
            {
                throw new DataAccessException(builder.ToString());
            }
            #endregion
            // Runs the statement stored under this config path with `dicParam` as its parameters
            // and `tran` as its transaction. A result of zero or less means nothing was written,
            // and that is reported as a `ConcurrencyException`, not returned as a value.
            int updateNum = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/整车管理/基础操作/客户/客户回访/新增客户活动计划", tran);
            if (updateNum <= 0)
            {
                throw new ConcurrencyException("AddVisitAppointment:num=0;");
            }
            // The returned ID is the same one stored in `dicParam["#VISIT_APPOINTME_ID#"]` above.
            return _VISIT_APPOINTME_ID;  //返回当前记录的ID
        }

        /// <summary>
        /// 实现: 修改客户回访计划
        ///   参数条件：
        ///   回访预约ID[#VISIT_APPOINTME_ID#]不能为空
        ///   回访记录ID[#VISIT_RESULT_ID#]不能为空
        ///   意向客户ID[#CUST_INTENT_ID#]不能为空
        ///   专营店ID[#DLR_ID#]不能为空
        ///   下次回访日期[#NEXT_VISIT_DATE#]不能为空
        ///   下次跟踪内容[#NEXT_TRACK_CONTENT#]不能为空
        ///   下次回访方式[#NEXT_VISIT_MODE#]不能为空
        ///   最后更新人员[#MODIFIER#]不能为空
        ///   并发控制字段[#UPDATE_CONTROL_ID#]不能为空
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string UpdateVisitAppointment(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 验证数据
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // Unlike the add method, the appointment ID must come from the caller here, because it
            // names the row to change instead of a new one.
            if (!dicParam.ContainsKey("#VISIT_APPOINTME_ID#") || string.IsNullOrEmpty(dicParam["#VISIT_APPOINTME_ID#"]))
            {
                builder.Append("回访预约ID[#VISIT_APPOINTME_ID#]不能为空;");
                builder.Append("$");
            }
            if (!dicParam.ContainsKey("#VISIT_RESULT_ID#") || string.IsNullOrEmpty(dicParam["#VISIT_RESULT_ID#"]))
            {
                builder.Append("回访记录ID[#VISIT_RESULT_ID#]不能为空;");
                builder.Append("$");
            }
            if (!dicParam.ContainsKey("#CUST_INTENT_ID#") || string.IsNullOrEmpty(dicParam["#CUST_INTENT_ID#"]))
            {
                builder.Append("意向客户ID[#CUST_INTENT_ID#]不能为空;");
                builder.Append("$");
            }
            if (!dicParam.ContainsKey("#DLR_ID#") || string.IsNullOrEmpty(dicParam["#DLR_ID#"]))
            {
                builder.Append("专营店ID[#DLR_ID#]不能为空;");
                builder.Append("$");
            }
            if (!dicParam.ContainsKey("#NEXT_VISIT_DATE#") || string.IsNullOrEmpty(dicParam["#NEXT_VISIT_DATE#"]))
            {
                builder.Append("下次回访日期[#NEXT_VISIT_DATE#]不能为空;");
                builder.Append("$");
            }
            if (!dicParam.ContainsKey("#NEXT_TRACK_CONTENT#") || string.IsNullOrEmpty(dicParam["#NEXT_TRACK_CONTENT#"]))
            {
                builder.Append("下次跟踪内容[#NEXT_TRACK_CONTENT#]不能为空;");
                builder.Append("$");
            }
            if (!dicParam.ContainsKey("#NEXT_VISIT_MODE#") || string.IsNullOrEmpty(dicParam["#NEXT_VISIT_MODE#"]))
            {
                builder.Append("下次回访方式[#NEXT_VISIT_MODE#]不能为空;");
                builder.Append("$");
            }
            if (!dicParam.ContainsKey("#MODIFIER#") || string.IsNullOrEmpty(dicParam["#MODIFIER#"]))
            {
                builder.Append("最后更新人员[#MODIFIER#]不能为空;");
                builder.Append("$");
            }
            // `#UPDATE_CONTROL_ID#` is required and passes to the update statement with the other
            // parameters; a missing or empty value is rejected before any database call.
            if (!dicParam.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicParam["#UPDATE_CONTROL_ID#"]))
            {
                builder.Append("并发控制字段[#UPDATE_CONTROL_ID#]不能为空;");
                builder.Append("$");
            }
            if (builder.Length > 0)
            {
                throw new DataAccessException(builder.ToString());
            }
            #endregion
            // The same config-driven write as the add method, but with the update statement; a
            // zero result raises `ConcurrencyException`, and success returns "1" rather than an
            // ID.
            int updateNum = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/整车管理/基础操作/客户/客户回访/更新客户活动计划", tran);
            if (updateNum <= 0)
            {
                throw new ConcurrencyException("UpdateVisitAppointment:num=0;");
            }
            return "1";//返回修改成功提示信息
        }

        /// <summary>
        /// 实现: 更新客户活动计划状态（执行状态）
        ///   参数条件：
        ///   回访预约ID[#VISIT_APPOINTME_ID#]不能为空
        ///    执行状态[#ACTION_STATE#]不能为空
        ///   最后更新人员[#MODIFIER#]不能为空
        ///   并发控制字段[#UPDATE_CONTROL_ID#]不能为空
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string UpdateVisitAppointmentState(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 验证数据
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // This state update validates only four keys; the dealer, customer and date fields
            // that the full update requires are not needed here.
            if (!dicParam.ContainsKey("#VISIT_APPOINTME_ID#") || string.IsNullOrEmpty(dicParam["#VISIT_APPOINTME_ID#"]))
            {
                builder.Append("回访预约ID[#VISIT_APPOINTME_ID#]不能为空;");
                builder.Append("$");
            }
            if (!dicParam.ContainsKey("#ACTION_STATE#") || string.IsNullOrEmpty(dicParam["#ACTION_STATE#"]))
            {
                builder.Append("执行状态[#ACTION_STATE#]不能为空;");
                builder.Append("$");
            }
            if (!dicParam.ContainsKey("#MODIFIER#") || string.IsNullOrEmpty(dicParam["#MODIFIER#"]))
            {
                builder.Append("最后更新人员[#MODIFIER#]不能为空;");
                builder.Append("$");
            }
            if (!dicParam.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicParam["#UPDATE_CONTROL_ID#"]))
            {
                builder.Append("并发控制字段[#UPDATE_CONTROL_ID#]不能为空;");
                builder.Append("$");
            }
            if (builder.Length > 0)
            {
                throw new DataAccessException(builder.ToString());
            }
            #endregion
            // 验证执行状态值是否合法
            if (dicParam.ContainsKey("#ACTION_STATE#") && (dicParam["#ACTION_STATE#"].ToString() == "0" || dicParam["#ACTION_STATE#"].ToString() == "1"))
            {
                //合法，不执行动作
            }
            else
            {
                //不合法时，返回错误信息
                throw new DataAccessException("执行状态值未定义或者超出定义范围！");
            }
            // Reaching this call means `#ACTION_STATE#` is exactly "0" or "1", because the check
            // above rejects any other text such as "2" or " 1". The demo rows in
            // `QueryVisitAppointment` pair 0 with 未完成 and 1 with 已完成.
            int updateNum = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/整车管理/基础操作/客户/客户回访/更新客户活动计划状态", tran);
            if (updateNum <= 0)
            {
                throw new ConcurrencyException("UpdateVisitAppointmentState:num=0;");
            }
            return "1";//返回修改成功提示信息
        }

        /// <summary>
        /// 实现: 添加活动记录信息单
        ///    回访类型[#RESULT_TYPE#]
        ///    不能为空意向客户ID[#INTENT_CUST_ID#]
        ///    不能为空意向车型ID[#INTENT_CAR_TYPE_ID#]
        ///    不能为空实际回访结束日期[#FACT_VISIT_END_DATE#]
        ///    不能为空实际回访开始日期[#FACT_VISIT_BEGIN_DATE#]
        ///    不能为空本次意向级别[#INTENT_LEVEL#]
        ///    不能为空原回访日期[#OLD_VISIT_DATE#]
        ///    不能为空接触方式ID[#CONTACT_MODE_ID#]
        ///    不能为空本次回访内容[#VISIT_CONTENT#]
        ///    不能为空专营店ID[#DLR_ID#]不能为空销售顾问ID[#CA_EMP_ID#]不能为空创建人[#CREATOR#]
        ///    不能为空
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string AddVisitResult(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The record ID and the visit-result code are both written into `dicParam` before
            // validation, so they bind into the insert statement.
            string _VISIT_RESULT_ID = StringHelper.GetGUID();
            dicParam["#VISIT_RESULT_ID#"] = _VISIT_RESULT_ID;
            // The order code is drawn through `DBHelper.GetOrderCode` for `OrderCodeType.客户回访单`,
            // using the dealer ID and the same transaction, so the code request belongs to the
            // same transaction as the insert.
            dicParam["#VISIT_RESULT_CODE#"] = DBHelper.GetOrderCode(tran, OrderCodeType.客户回访单, dicParam["#DLR_ID#"]);//生成客户回访单
            #region 验证数据
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // Validation here checks twelve caller-supplied keys; the ID and code set above are
            // not among them, since the method supplies them itself.
            if (!dicParam.ContainsKey("#RESULT_TYPE#") || string.IsNullOrEmpty(dicParam["#RESULT_TYPE#"]))
            {
                builder.Append("回访类型[#RESULT_TYPE#]不能为空;");
                builder.Append("$");
            }
            if (!dicParam.ContainsKey("#INTENT_CUST_ID#") || string.IsNullOrEmpty(dicParam["#INTENT_CUST_ID#"]))
            {
                builder.Append("意向客户ID[#INTENT_CUST_ID#]不能为空;");
                builder.Append("$");
            }
            if (!dicParam.ContainsKey("#INTENT_CAR_TYPE_ID#") || string.IsNullOrEmpty(dicParam["#INTENT_CAR_TYPE_ID#"]))
            {
                builder.Append("意向车型ID[#INTENT_CAR_TYPE_ID#]不能为空;");
                builder.Append("$");
            }
            if (!dicParam.ContainsKey("#FACT_VISIT_END_DATE#") || string.IsNullOrEmpty(dicParam["#FACT_VISIT_END_DATE#"]))
            {
                builder.Append("实际回访结束日期[#FACT_VISIT_END_DATE#]不能为空;");
                builder.Append("$");
            }
            if (!dicParam.ContainsKey("#FACT_VISIT_BEGIN_DATE#") || string.IsNullOrEmpty(dicParam["#FACT_VISIT_BEGIN_DATE#"]))
            {
                builder.Append("实际回访开始日期[#FACT_VISIT_BEGIN_DATE#]不能为空;");
                builder.Append("$");
            }
            if (!dicParam.ContainsKey("#INTENT_LEVEL#") || string.IsNullOrEmpty(dicParam["#INTENT_LEVEL#"]))
            {
                builder.Append("本次意向级别[#INTENT_LEVEL#]不能为空;");
                builder.Append("$");
            }
            if (!dicParam.ContainsKey("#OLD_VISIT_DATE#") || string.IsNullOrEmpty(dicParam["#OLD_VISIT_DATE#"]))
            {
                builder.Append("原回访日期[#OLD_VISIT_DATE#]不能为空;");
                builder.Append("$");
            }
            if (!dicParam.ContainsKey("#CONTACT_MODE_ID#") || string.IsNullOrEmpty(dicParam["#CONTACT_MODE_ID#"]))
            {
                builder.Append("接触方式ID[#CONTACT_MODE_ID#]不能为空;");
                builder.Append("$");
            }
            if (!dicParam.ContainsKey("#VISIT_CONTENT#") || string.IsNullOrEmpty(dicParam["#VISIT_CONTENT#"]))
            {
                builder.Append("本次回访内容[#VISIT_CONTENT#]不能为空;");
                builder.Append("$");
            }
            if (!dicParam.ContainsKey("#DLR_ID#") || string.IsNullOrEmpty(dicParam["#DLR_ID#"]))
            {
                builder.Append("专营店ID（测试填1598）[#DLR_ID#]不能为空;");
                builder.Append("$");
            }
            if (!dicParam.ContainsKey("#CA_EMP_ID#") || string.IsNullOrEmpty(dicParam["#CA_EMP_ID#"]))
            {
                builder.Append("销售顾问ID[#CA_EMP_ID#]不能为空;");
                builder.Append("$");
            }
            if (!dicParam.ContainsKey("#CREATOR#") || string.IsNullOrEmpty(dicParam["#CREATOR#"]))
            {
                builder.Append("创建人[#CREATOR#]不能为空;");
                builder.Append("$");
            }
            if (builder.Length > 0)
            {
                throw new DataAccessException(builder.ToString());
            }
            #endregion
            //设置审核状态和时间
            dicParam["#AUDIT_STATUS#"] = "01";
            // The audit status "01" and this timestamp are forced after validation and overwrite
            // any caller values. `DateTime.Now.ToString()` gives local time in the current
            // culture's format, so the stored text follows the server's culture settings.
            dicParam["#AUDIT_DATE#"] = System.DateTime.Now.ToString();
            // `#ACTIVITY_NOTE#` is always set to the literal text "ACTIVITY_NOTE", replacing
            // whatever the caller passed.
            dicParam["#ACTIVITY_NOTE#"] = "ACTIVITY_NOTE";
            int updateNum = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/整车管理/基础操作/客户/客户回访/新增活动记录信息单", tran);
            if (updateNum <= 0)
            {
                throw new ConcurrencyException("AddVisitResult:num=0;");
            }
            return _VISIT_RESULT_ID;  //返回当前记录的ID
        }


        /// <summary>
        /// 实现: 更新业务引导结果
        ///    销售指引ID串[SALING_GUID_ID]不能为空意向客户ID[INTENT_CUST_ID]不能为空
        ///    品牌编码[CAR_BRAND_CODE]
        ///    不能为空销售指引ID[SALING_GUID_ID]不能为空专营店ID[DLR_ID]不能为空创建人[CREATOR]
        ///    不能为空
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string UpdateGuidResult(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            string _GUID_RELUST_ID = StringHelper.GetGUID();
            // The comma-separated ID list is split before validation; empty pieces stay in the
            // array and are skipped in the loop below. For example, "A,,B" splits into ["A", "",
            // "B"].
            string[] _SALING_GUID_ID = dicParam["#SALING_GUID_ID#"].Split(',');
            // `#MODIFIER#` is copied from `#CREATOR#` so the delete and insert statements can bind
            // both names from one input.
            dicParam["#MODIFIER#"] = dicParam["#CREATOR#"];
            // A transaction is required because the delete and the following inserts must run as
            // one unit on the same transaction.
            if (tran == null)
            {
                throw new DataAccessException("事务参数不能为null.");
            }
            #region 验证数据
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            if (!dicParam.ContainsKey("#SALING_GUID_ID#") || string.IsNullOrEmpty(dicParam["#SALING_GUID_ID#"]))
            {
                builder.Append("销售指引ID串[#SALING_GUID_ID#]不能为空;");
                builder.Append("$");
            }
            if (!dicParam.ContainsKey("#INTENT_CUST_ID#") || string.IsNullOrEmpty(dicParam["#INTENT_CUST_ID#"]))
            {
                builder.Append("意向客户ID[#INTENT_CUST_ID#]不能为空;");
                builder.Append("$");
            }
            if (!dicParam.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicParam["#CAR_BRAND_CODE#"]))
            {
                builder.Append("品牌编码[#CAR_BRAND_CODE#]不能为空;");
                builder.Append("$");
            }
            if (!dicParam.ContainsKey("#DLR_ID#") || string.IsNullOrEmpty(dicParam["#DLR_ID#"]))
            {
                builder.Append("专营店ID[#DLR_ID#]不能为空;");
                builder.Append("$");
            }
            if (!dicParam.ContainsKey("#CREATOR#") || string.IsNullOrEmpty(dicParam["#CREATOR#"]))
            {
                builder.Append("创建人[#CREATOR#]不能为空;");
                builder.Append("$");
            }
            if (builder.Length > 0)
            {
                throw new DataAccessException(builder.ToString());
            }
            #endregion
            // The delete runs with `#SALING_GUID_ID#` still holding the whole comma-separated
            // string, and its result count is not checked, so deleting zero rows is accepted.
            int updateNum = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/整车管理/基础操作/客户/客户回访/业务引导结果更新之删除", tran);
            // Each non-empty ID overwrites `#SALING_GUID_ID#` with that single value, sets
            // `#GUID_RELUST#` to "1" and gets a fresh `#GUID_RELUST_ID#`, then is inserted. For
            // "A,,B" this means two inserts, A then B, and the caller's `dicParam` is left holding
            // "B".
            for (int i = 0; i < _SALING_GUID_ID.Length; i++)
            {
                if (_SALING_GUID_ID[i] != "")
                {
                    dicParam["#SALING_GUID_ID#"] = _SALING_GUID_ID[i];
                    dicParam["#GUID_RELUST#"] = "1";
                    dicParam["#GUID_RELUST_ID#"] = StringHelper.GetGUID();
                    int num = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/整车管理/基础操作/客户/客户回访/业务引导结果更新之新增", tran);
                }
            }
            // Returns "1" after the loop no matter how many rows were inserted, including none
            // when the input holds only commas.
            return "1";  //返回更新成功提示信息
        }

        /// <summary>
        /// 实现: 查询业务引导结果
        ///    意向客户ID[INTENT_CUST_ID]不能为空
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryGuidResult(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            DataTable result;
            #region 验证数据
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // Only the intent customer ID is required; any other keys in `dicParam` also pass to
            // the configured query as parameters.
            if (!dicParam.ContainsKey("#INTENT_CUST_ID#") || string.IsNullOrEmpty(dicParam["#INTENT_CUST_ID#"]))
            {
                builder.Append("意向客户ID[INTENT_CUST_ID]不能为空;");
                builder.Append("$");
            }
            if (builder.Length > 0)
            {
                throw new DataAccessException(builder.ToString());
            }
            #endregion
            // Reads through the statement stored under this config path, using the caller's
            // transaction.
            result = EVRILIO.Tools.DBHelper.QueryDataFromConfig("CYVATRA/整车管理/基础操作/客户/客户回访/查询业务引导结果", dicParam, tran);
            return result;
        }

        /// <summary>
        /// 实现: 查询活动记录
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryVisitResult(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // No validation is done: `dicParam` goes unchanged to the configured query, so
            // filtering depends entirely on which keys the caller supplies.
            DataTable dattbl = EVRILIO.Tools.DBHelper.QueryDataFromConfig("CYVATRA/整车管理/基础操作/客户/客户回访/查询活动记录信息单", dicParam, tran);
            return dattbl;
        }

        /// <summary>
        /// 保有回访 - 保存跟进备注
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> SaveFollowUpRemark(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> result = new Dictionary<string, object>();

            return result;
        }

        /// <summary>
        /// 保有回访 - 更改核查状态
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> UpdateFollowUpCheckState(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> result = new Dictionary<string, object>();

            return result;
        }

    }
}
