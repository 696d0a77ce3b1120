/*
 * Reads and writes sales agency service orders, made of one header row plus service item detail
 * rows. Each call runs a statement looked up from configuration by the name SQLPATH plus a
 * statement name, passes a token-keyed parameter dictionary, and works inside the caller's
 * transaction. Public methods check their required tokens and throw DataAccessException before any
 * database work. Writes that must touch exactly one row throw ConcurrencyException on any other
 * returned count. AddSaleOrderAgent first queries for an existing order on the same sale line,
 * then inserts the header and each item; UpdateSaleOrderAgent either deletes the whole order when
 * no items remain, or rewrites the header, inserts or updates items, removes dropped ones and
 * checks for repeated item codes. #SALE_AGENT_STATE# is set to 1 or 2 from the received amount on
 * add and update, to 2 by the finance receipt and to 3 by the return fill-in.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using EVRILIO.Tools;

//销售代办服务单
namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 销售代办服务单
    /// </summary>
    public class DAgentTransactOrder
    {
        /// <summary>
        /// Prefix of every statement name this class runs; each call appends a fixed statement name
        /// to it with string.Format, so this path and each appended name must match the
        /// configuration entries.
        /// </summary>
        private readonly string SQLPATH = "CYVATRA/整车管理/单据/销售代办服务单/";

        #region 查询

        /// <summary>
        /// 查询销售代办服务单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        public DataTable QuerySaleOrderAgent(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            #region 参数验证

            // Every public method requires the caller's transaction; none commits or rolls back,
            // so ending the transaction after success or an exception is left to the caller.
            if (tran == null)
            {
                throw new DataAccessException("数据库事务不能为空");
            }
            if (dicParameter == null)
            {
                throw new DataAccessException("参数dicParameter不能为空");
            }
            // Both the sale line id and the sub-order code are required, since the lookup is made
            // per sale line; AddSaleOrderAgent relies on these checks and on the returned rows to
            // refuse a second agency order for the same line.
            if (!dicParameter.ContainsKey("#SALE_ORDER_D_ID#") || string.IsNullOrEmpty(dicParameter["#SALE_ORDER_D_ID#"]))
            {
                throw new DataAccessException("参数#SALE_ORDER_D_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("#SUB_SALE_ORDER_CODE#") || string.IsNullOrEmpty(dicParameter["#SUB_SALE_ORDER_CODE#"]))
            {
                throw new DataAccessException("参数#SUB_SALE_ORDER_CODE#不能为空");
            }

            #endregion

            // The table is returned as the statement produces it; AddSaleOrderAgent treats any
            // returned row as an existing order.
            return DBHelper.QueryDataFromConfig(string.Format("{0}{1}", SQLPATH, "查询代办服务销售单"), dicParameter, tran);
        }

        /// <summary>
        /// 查询销售代办服务单细则
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        public DataTable QuerySaleOrderAgentDetail(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            #region 参数验证

            if (tran == null)
            {
                throw new DataAccessException("数据库事务不能为空");
            }
            if (dicParameter == null)
            {
                throw new DataAccessException("参数dicParameter不能为空");
            }
            // Only the header id is checked here; any other tokens in the dictionary are passed to
            // the statement as they are.
            if (!dicParameter.ContainsKey("#SALE_ORDER_AGENT_ID#") || string.IsNullOrEmpty(dicParameter["#SALE_ORDER_AGENT_ID#"]))
            {
                throw new DataAccessException("参数#SALE_ORDER_AGENT_ID#不能为空");
            }

            #endregion

            return DBHelper.QueryDataFromConfig(string.Format("{0}{1}", SQLPATH, "查询代办服务销售单明细"), dicParameter, tran);
        }

        #endregion

        #region 更新

        /// <summary>
        /// 车务回填更新销售代办服务单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        public void UpdateSaleOrderAgentReturn(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            #region 参数验证

            if (tran == null)
            {
                throw new DataAccessException("数据库事务不能为空");
            }
            if (dicParameter == null)
            {
                throw new DataAccessException("参数dicParameter不能为空");
            }
            // #UPDATE_CONTROL_ID# is required for every single-row update and delete here, and a
            // returned count other than 1 is reported as the data having been modified.
            if (!dicParameter.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicParameter["#UPDATE_CONTROL_ID#"]))
            {
                throw new DataAccessException("参数#UPDATE_CONTROL_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("#SALE_ORDER_AGENT_ID#") || string.IsNullOrEmpty(dicParameter["#SALE_ORDER_AGENT_ID#"]))
            {
                throw new DataAccessException("参数#SALE_ORDER_AGENT_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("#AGENT_DUE_AMOUNT#") || string.IsNullOrEmpty(dicParameter["#AGENT_DUE_AMOUNT#"]))
            {
                throw new DataAccessException("参数#AGENT_DUE_AMOUNT#不能为空");
            }
            if (!dicParameter.ContainsKey("#SERVICE_FEE#") || string.IsNullOrEmpty(dicParameter["#SERVICE_FEE#"]))
            {
                throw new DataAccessException("参数#SERVICE_FEE#不能为空");
            }
            if (!dicParameter.ContainsKey("#CAR_FIRST_NO#") || string.IsNullOrEmpty(dicParameter["#CAR_FIRST_NO#"]))
            {
                throw new DataAccessException("参数#CAR_FIRST_NO#不能为空");
            }
            if (!dicParameter.ContainsKey("#CAR_LICENSE#") || string.IsNullOrEmpty(dicParameter["#CAR_LICENSE#"]))
            {
                throw new DataAccessException("参数#CAR_LICENSE#不能为空");
            }
            if (!dicParameter.ContainsKey("#CAR_LICENSE_DATE#") || string.IsNullOrEmpty(dicParameter["#CAR_LICENSE_DATE#"]))
            {
                throw new DataAccessException("参数#CAR_LICENSE_DATE#不能为空");
            }
            if (!dicParameter.ContainsKey("#AGENT_EMP_ID#") || string.IsNullOrEmpty(dicParameter["#AGENT_EMP_ID#"]))
            {
                throw new DataAccessException("参数#AGENT_EMP_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicParameter["#USER_ID#"]))
            {
                throw new DataAccessException("参数#USER_ID#不能为空");
            }
            // Presence was checked above, so parsing here only rejects text that is not a number
            // or is negative: "120.5" passes, "abc" and "-1" throw. The parsed value is discarded
            // and the original string is what reaches the statement.
            double decTmp = 0;
            if (!double.TryParse(dicParameter["#AGENT_DUE_AMOUNT#"], out decTmp))
            {
                throw new DataAccessException("参数#AGENT_DUE_AMOUNT#必须为有效数字");
            }
            if (decTmp < 0)
            {
                throw new DataAccessException("参数#AGENT_DUE_AMOUNT#不能为负数");
            }
            // Reset before the second parse; TryParse writes the variable anyway, so the two
            // checks do not depend on each other.
            decTmp = 0;
            if (!double.TryParse(dicParameter["#SERVICE_FEE#"], out decTmp))
            {
                throw new DataAccessException("参数#SERVICE_FEE#必须为有效数字");
            }
            if (decTmp < 0)
            {
                throw new DataAccessException("参数#SERVICE_FEE#不能为负数");
            }

            #endregion

            // State 3 is the value set by this return fill-in. Add throws ArgumentException if the
            // caller already put #SALE_AGENT_STATE# in the dictionary, and the caller's dictionary
            // keeps this key after the call.
            dicParameter.Add("#SALE_AGENT_STATE#", "3");
            // Exactly one header row must be affected; any other count throws ConcurrencyException
            // with the message that the order has already been modified.
            if (1 != DBHelper.UpdateDataInfo(string.Format("{0}{1}", SQLPATH, "车务回填更新代办服务销售单"), dicParameter, tran))
            {
                throw new ConcurrencyException("该代办服务销售单数据已经被修改");
            }
        }

        /// <summary>
        /// 车务回填更新销售代办服务单细则
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        public void UpdateSaleOrderAgentDetailReturn(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            #region 参数验证

            if (tran == null)
            {
                throw new DataAccessException("数据库事务不能为空");
            }
            if (dicParameter == null)
            {
                throw new DataAccessException("参数dicParameter不能为空");
            }
            // UpdateSaleOrderAgent also calls this method for each existing item, filling the id
            // and #UPDATE_CONTROL_ID# from that item's row and presetting #AGENT_ITEM_BANC_FEE# to
            // "0" so these checks pass.
            if (!dicParameter.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicParameter["#UPDATE_CONTROL_ID#"]))
            {
                throw new DataAccessException("参数#UPDATE_CONTROL_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("#SALE_ORDER_AGENT_D_ID#") || string.IsNullOrEmpty(dicParameter["#SALE_ORDER_AGENT_D_ID#"]))
            {
                throw new DataAccessException("参数#SALE_ORDER_AGENT_D_ID#不能为空");
            }
            // Unlike the header return update, the price and fee are only checked for presence,
            // not parsed as numbers.
            if (!dicParameter.ContainsKey("#AGENT_ITEM_PRICE#") || string.IsNullOrEmpty(dicParameter["#AGENT_ITEM_PRICE#"]))
            {
                throw new DataAccessException("参数#AGENT_ITEM_PRICE#不能为空");
            }
            if (!dicParameter.ContainsKey("#AGENT_ITEM_BANC_FEE#") || string.IsNullOrEmpty(dicParameter["#AGENT_ITEM_BANC_FEE#"]))
            {
                throw new DataAccessException("参数#AGENT_ITEM_BANC_FEE#不能为空");
            }
            if (!dicParameter.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicParameter["#USER_ID#"]))
            {
                throw new DataAccessException("参数#USER_ID#不能为空");
            }

            #endregion

            // One detail row must change per call; any other count throws, which also stops the
            // item loop in UpdateSaleOrderAgent.
            if (1 != DBHelper.UpdateDataInfo(string.Format("{0}{1}", SQLPATH, "车务回填更新代办服务销售单细则"), dicParameter, tran))
            {
                throw new ConcurrencyException("该代办服务销售单细则数据已经被修改");
            }
        }

        /// <summary>
        /// 车务代办新增销售代办服务单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        public void AddSaleOrderAgent(DbTransaction tran, IDictionary<string, object> dicParameter)
        {
            #region 参数验证

            if (tran == null)
            {
                throw new DataAccessException("数据库事务不能为空");
            }
            if (dicParameter == null)
            {
                throw new DataAccessException("参数dicParameter不能为空");
            }
            // Values are objects because the same dictionary carries the item DataTable under
            // #DT_ORDER_D#, so each text token is checked through ToString().
            if (!dicParameter.ContainsKey("#SALE_ORDER_D_ID#") || string.IsNullOrEmpty(dicParameter["#SALE_ORDER_D_ID#"].ToString()))
            {
                throw new DataAccessException("参数#SALE_ORDER_D_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("#SUB_SALE_ORDER_CODE#") || string.IsNullOrEmpty(dicParameter["#SUB_SALE_ORDER_CODE#"].ToString()))
            {
                throw new DataAccessException("参数#SUB_SALE_ORDER_CODE#不能为空");
            }
            if (!dicParameter.ContainsKey("#BUY_CUST_ID#") || string.IsNullOrEmpty(dicParameter["#BUY_CUST_ID#"].ToString()))
            {
                throw new DataAccessException("参数#BUY_CUST_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("#VIN#") || string.IsNullOrEmpty(dicParameter["#VIN#"].ToString()))
            {
                throw new DataAccessException("参数#VIN#不能为空");
            }
            if (!dicParameter.ContainsKey("#AGENT_TYPE#") || string.IsNullOrEmpty(dicParameter["#AGENT_TYPE#"].ToString()))
            {
                throw new DataAccessException("参数#AGENT_TYPE#不能为空");
            }
            if (!dicParameter.ContainsKey("#AGENT_ADDR#") || string.IsNullOrEmpty(dicParameter["#AGENT_ADDR#"].ToString()))
            {
                throw new DataAccessException("参数#AGENT_ADDR#不能为空");
            }
            if (!dicParameter.ContainsKey("#AGENT_DUE_AMOUNT#") || string.IsNullOrEmpty(dicParameter["#AGENT_DUE_AMOUNT#"].ToString()))
            {
                throw new DataAccessException("参数#AGENT_DUE_AMOUNT#不能为空");
            }
            if (!dicParameter.ContainsKey("#RECEIVED_AMOUNT#") || string.IsNullOrEmpty(dicParameter["#RECEIVED_AMOUNT#"].ToString()))
            {
                throw new DataAccessException("参数#RECEIVED_AMOUNT#不能为空");
            }
            if (!dicParameter.ContainsKey("#SERVICE_FEE#") || string.IsNullOrEmpty(dicParameter["#SERVICE_FEE#"].ToString()))
            {
                throw new DataAccessException("参数#SERVICE_FEE#不能为空");
            }
            if (!dicParameter.ContainsKey("#AGENT_EMP_ID#") || string.IsNullOrEmpty(dicParameter["#AGENT_EMP_ID#"].ToString()))
            {
                throw new DataAccessException("参数#AGENT_EMP_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("#DLR_ID#") || string.IsNullOrEmpty(dicParameter["#DLR_ID#"].ToString()))
            {
                throw new DataAccessException("参数#DLR_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicParameter["#CAR_BRAND_CODE#"].ToString()))
            {
                throw new DataAccessException("参数#CAR_BRAND_CODE#不能为空");
            }
            if (!dicParameter.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicParameter["#USER_ID#"].ToString()))
            {
                throw new DataAccessException("参数#USER_ID#不能为空");
            }
            // #DT_ORDER_D# holds the service items to create, one row per item, read through its
            // AGENT_ITEM_CODE, AGENT_ITEM_NAME and AGENT_ITEM_PRICE columns; a null or empty table
            // is refused before anything is written.
            DataTable dtOrderD = (DataTable)dicParameter["#DT_ORDER_D#"];
            if (dtOrderD == null
                   || dtOrderD.Rows == null
                   || dtOrderD.Rows.Count == 0
                   || dtOrderD.Rows[0] == null)
            {
                throw new DataAccessException("参数#DT_ORDER_D#不能为空");
            }
            #endregion

            //添加前先验证原单是否已存在代办服务单
            IDictionary<string, string> dicParaTmp = ObjectExtentions.ToStringDict(ObjectExtentions.DicConstruct(dicParameter));
            // The query takes a string dictionary, so the two lookup tokens are copied into a
            // separate dictionary built by the ObjectExtentions helpers instead of passing the
            // object dictionary.
            dicParaTmp.Add("#SALE_ORDER_D_ID#", dicParameter["#SALE_ORDER_D_ID#"].ToString());
            dicParaTmp.Add("#SUB_SALE_ORDER_CODE#", dicParameter["#SUB_SALE_ORDER_CODE#"].ToString());
            // Reuses QuerySaleOrderAgent, including its token checks, inside the same transaction
            // as the inserts that follow.
            DataTable dtAgentNum = QuerySaleOrderAgent(tran, dicParaTmp);
            // Any returned row means an agency order already exists for this sale line and
            // sub-order code, so nothing is inserted.
            if (dtAgentNum != null
                   && dtAgentNum.Rows != null
                   && dtAgentNum.Rows.Count > 0
                   && dtAgentNum.Rows[0] != null)
            {
                throw new DataAccessException("该订单已有代办服务销售单，无法新增");
            }

            //插入主表
            string strOrderId = StringHelper.GetGUID();
            // The new id, order code and state are added to the caller's dictionary, so the caller
            // must not supply #SALE_ORDER_AGENT_ID#, #SALE_ORDER_AGENT_CODE# or
            // #SALE_AGENT_STATE#, or Add throws ArgumentException.
            dicParameter.Add("#SALE_ORDER_AGENT_ID#", strOrderId);
            // The order code comes from GetOrderCode for the agency service order type and the
            // given dealer, using the same transaction.
            dicParameter.Add("#SALE_ORDER_AGENT_CODE#", DBHelper.GetOrderCode(tran, OrderCodeType.代办服务销售单, dicParameter["#DLR_ID#"].ToString()));
            // State follows the received amount by exact text: "0" gives state 1, and anything
            // else, such as "500" or "0.00", gives state 2.
            dicParameter.Add("#SALE_AGENT_STATE#", dicParameter["#RECEIVED_AMOUNT#"].ToString().Equals("0") ? "1" : "2");
            // The header insert must report exactly one row before any item is written.
            if (1 != DBHelper.UpdateDataInfo(string.Format("{0}{1}", SQLPATH, "车务代办新增代办服务销售单"), dicParameter, tran))
            {
                throw new ConcurrencyException("新增代办服务销售单失败");
            }

            #region 参数赋值

            // Items are written through one string dictionary holding the header id, dealer,
            // brand, user and a fixed "0" for #AGENT_ITEM_BANC_FEE#; only the item tokens change
            // from row to row.
            IDictionary<string, string> dicParaTemp =
                ObjectExtentions.ToStringDict(ObjectExtentions.DicConstruct(dicParameter));
            dicParaTemp.Add("#SALE_ORDER_AGENT_ID#", strOrderId);
            dicParaTemp.Add("#DLR_ID#", dicParameter["#DLR_ID#"].ToString());
            dicParaTemp.Add("#CAR_BRAND_CODE#", dicParameter["#CAR_BRAND_CODE#"].ToString());
            dicParaTemp.Add("#AGENT_ITEM_BANC_FEE#", "0");
            dicParaTemp.Add("#USER_ID#", dicParameter["#USER_ID#"].ToString());

            #endregion

            //插入明细表
            foreach (DataRow drTemp in dtOrderD.Rows)
            {
                // The indexer overwrites the item tokens on each pass, so one dictionary serves
                // every row; a failing insert throws and leaves the rows already written to the
                // caller's rollback.
                dicParaTemp["#AGENT_ITEM_CODE#"] = drTemp["AGENT_ITEM_CODE"].ToString();
                dicParaTemp["#AGENT_ITEM_NAME#"] = drTemp["AGENT_ITEM_NAME"].ToString();
                dicParaTemp["#AGENT_ITEM_PRICE#"] = drTemp["AGENT_ITEM_PRICE"].ToString();
                AddSaleOrderAgentDetail(tran, dicParaTemp);
            }
        }

        /// <summary>
        /// 车务代办更新销售代办服务单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        public void UpdateSaleOrderAgent(DbTransaction tran, IDictionary<string, object> dicParameter)
        {
            #region 参数验证

            if (tran == null)
            {
                throw new DataAccessException("数据库事务不能为空");
            }
            if (dicParameter == null)
            {
                throw new DataAccessException("参数dicParameter不能为空");
            }
            // Only the header id and #UPDATE_CONTROL_ID# are checked up front, because a null or
            // empty item table turns the call into a delete that needs only these and #USER_ID#,
            // which DeleteSaleOrderAgent checks.
            if (!dicParameter.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicParameter["#UPDATE_CONTROL_ID#"].ToString()))
            {
                throw new DataAccessException("参数#UPDATE_CONTROL_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("#SALE_ORDER_AGENT_ID#") || string.IsNullOrEmpty(dicParameter["#SALE_ORDER_AGENT_ID#"].ToString()))
            {
                throw new DataAccessException("参数#SALE_ORDER_AGENT_ID#不能为空");
            }
            // A null or empty item table means no items remain, so the header and its details are
            // deleted instead of updated.
            DataTable dtOrderD = (DataTable)dicParameter["#DT_ORDER_D#"];
            if (dtOrderD == null
                   || dtOrderD.Rows == null
                   || dtOrderD.Rows.Count == 0
                   || dtOrderD.Rows[0] == null)
            {
                //删除主表和明表
                IDictionary<string, string> dicParaD =
                    ObjectExtentions.ToStringDict(ObjectExtentions.DicConstruct(dicParameter));
                // The delete takes a string dictionary, so the header id, #UPDATE_CONTROL_ID# and
                // user are copied across.
                dicParaD.Add("#SALE_ORDER_AGENT_ID#", dicParameter["#SALE_ORDER_AGENT_ID#"].ToString());
                dicParaD.Add("#UPDATE_CONTROL_ID#", dicParameter["#UPDATE_CONTROL_ID#"].ToString());
                dicParaD.Add("#USER_ID#", dicParameter["#USER_ID#"].ToString());
                DeleteSaleOrderAgent(tran, dicParaD);
            }
            else
            {
                // These fields are required only when the order is kept; they match the
                // AddSaleOrderAgent checks without the sale line, sub-order code, customer and VIN
                // tokens.
                if (!dicParameter.ContainsKey("#AGENT_TYPE#") || string.IsNullOrEmpty(dicParameter["#AGENT_TYPE#"].ToString()))
                {
                    throw new DataAccessException("参数#AGENT_TYPE#不能为空");
                }
                if (!dicParameter.ContainsKey("#AGENT_ADDR#") || string.IsNullOrEmpty(dicParameter["#AGENT_ADDR#"].ToString()))
                {
                    throw new DataAccessException("参数#AGENT_ADDR#不能为空");
                }
                if (!dicParameter.ContainsKey("#AGENT_DUE_AMOUNT#") || string.IsNullOrEmpty(dicParameter["#AGENT_DUE_AMOUNT#"].ToString()))
                {
                    throw new DataAccessException("参数#AGENT_DUE_AMOUNT#不能为空");
                }
                if (!dicParameter.ContainsKey("#RECEIVED_AMOUNT#") || string.IsNullOrEmpty(dicParameter["#RECEIVED_AMOUNT#"].ToString()))
                {
                    throw new DataAccessException("参数#RECEIVED_AMOUNT#不能为空");
                }
                if (!dicParameter.ContainsKey("#SERVICE_FEE#") || string.IsNullOrEmpty(dicParameter["#SERVICE_FEE#"].ToString()))
                {
                    throw new DataAccessException("参数#SERVICE_FEE#不能为空");
                }
                if (!dicParameter.ContainsKey("#AGENT_EMP_ID#") || string.IsNullOrEmpty(dicParameter["#AGENT_EMP_ID#"].ToString()))
                {
                    throw new DataAccessException("参数#AGENT_EMP_ID#不能为空");
                }
                if (!dicParameter.ContainsKey("#DLR_ID#") || string.IsNullOrEmpty(dicParameter["#DLR_ID#"].ToString()))
                {
                    throw new DataAccessException("参数#DLR_ID#不能为空");
                }
                if (!dicParameter.ContainsKey("#CAR_BRAND_CODE#") || string.IsNullOrEmpty(dicParameter["#CAR_BRAND_CODE#"].ToString()))
                {
                    throw new DataAccessException("参数#CAR_BRAND_CODE#不能为空");
                }
                if (!dicParameter.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicParameter["#USER_ID#"].ToString()))
                {
                    throw new DataAccessException("参数#USER_ID#不能为空");
                }

                #endregion

                // #IS_ENABLE# and #SALE_AGENT_STATE# are added to the caller's dictionary, so
                // neither may already be present; the state uses the same exact "0" rule as
                // AddSaleOrderAgent.
                dicParameter.Add("#IS_ENABLE#", "1");
                dicParameter.Add("#SALE_AGENT_STATE#", dicParameter["#RECEIVED_AMOUNT#"].ToString().Equals("0") ? "1" : "2");
                // The header update must match exactly one row; otherwise ConcurrencyException is
                // thrown before any item is touched.
                if (1 != DBHelper.UpdateDataInfo(string.Format("{0}{1}", SQLPATH, "车务代办更新代办服务销售单"), dicParameter, tran))
                {
                    throw new ConcurrencyException("更新代办服务销售单失败");
                }

                #region 参数赋值

                // Same shared item dictionary as in AddSaleOrderAgent, but carrying the existing
                // header id.
                IDictionary<string, string> dicParaTemp =
                    ObjectExtentions.ToStringDict(ObjectExtentions.DicConstruct(dicParameter));
                dicParaTemp.Add("#SALE_ORDER_AGENT_ID#", dicParameter["#SALE_ORDER_AGENT_ID#"].ToString());
                dicParaTemp.Add("#DLR_ID#", dicParameter["#DLR_ID#"].ToString());
                dicParaTemp.Add("#CAR_BRAND_CODE#", dicParameter["#CAR_BRAND_CODE#"].ToString());
                dicParaTemp.Add("#AGENT_ITEM_BANC_FEE#", "0");
                dicParaTemp.Add("#USER_ID#", dicParameter["#USER_ID#"].ToString());

                #endregion

                //更新并删除多余明细
                StringBuilder sbNotIn = new StringBuilder();
                // Counts rows inserted in this call; the repeated-code check below runs only when
                // this is above zero.
                int intNewOrderD = 0;
                foreach (DataRow drTemp in dtOrderD.Rows)
                {
                    dicParaTemp["#AGENT_ITEM_CODE#"] = drTemp["AGENT_ITEM_CODE"].ToString();
                    dicParaTemp["#AGENT_ITEM_NAME#"] = drTemp["AGENT_ITEM_NAME"].ToString();
                    dicParaTemp["#AGENT_ITEM_PRICE#"] = drTemp["AGENT_ITEM_PRICE"].ToString();
                    // A blank SALE_ORDER_AGENT_D_ID marks an item with no detail row yet, which is
                    // inserted; a filled one is an existing detail, updated with its own id and
                    // UPDATE_CONTROL_ID through UpdateSaleOrderAgentDetailReturn.
                    if (string.IsNullOrEmpty(drTemp["SALE_ORDER_AGENT_D_ID"].ToString()))
                    {
                        //新增细则
                        AddSaleOrderAgentDetail(tran, dicParaTemp);
                        intNewOrderD++;
                    }
                    else
                    {
                        //更新细则
                        dicParaTemp["#SALE_ORDER_AGENT_D_ID#"] = drTemp["SALE_ORDER_AGENT_D_ID"].ToString();
                        dicParaTemp["#UPDATE_CONTROL_ID#"] = drTemp["UPDATE_CONTROL_ID"].ToString();
                        UpdateSaleOrderAgentDetailReturn(tran, dicParaTemp);
                    }
                    //加入多余列表
                    sbNotIn.AppendFormat(" '{0}',", drTemp["AGENT_ITEM_CODE"].ToString().Replace("'", "''"));
                }

                IDictionary<string, string> dicParaM =
                    ObjectExtentions.ToStringDict(ObjectExtentions.DicConstruct(dicParameter));
                dicParaM.Add("#SALE_ORDER_AGENT_ID#", dicParameter["#SALE_ORDER_AGENT_ID#"].ToString());
                // Each row's item code, new or existing, is wrapped in single quotes with inner
                // quotes doubled, and the codes are joined by commas with the trailing comma
                // trimmed: codes A01 and O'K give " 'A01', 'O''K'". The list holds the codes to
                // keep, and the detail delete removes this order's other items.
                dicParaM.Add("#AGENT_ITEM_CODE_NOTIN_LIST#", sbNotIn.ToString().TrimEnd(','));
                dicParaM.Add("#USER_ID#", dicParameter["#USER_ID#"].ToString());
                // The returned count of the detail delete is not checked, so having no items to
                // remove is not an error.
                DeleteSaleOrderAgentDetail(tran, dicParaM);

                //有新增的细则时需要验证服务项目是否重复
                IDictionary<string, string> dicParaD =
                    ObjectExtentions.ToStringDict(ObjectExtentions.DicConstruct(dicParameter));
                // The repeated-code query needs only the header id.
                dicParaD.Add("#SALE_ORDER_AGENT_ID#", dicParameter["#SALE_ORDER_AGENT_ID#"].ToString());
                // Runs only after at least one insert; if the query finds a repeated item code,
                // the exception lets the caller roll back the header update and item writes made
                // above.
                if (intNewOrderD > 0
                    && !CheckSaleOrderAgentDetailCode(tran, dicParaD))
                {
                    throw new ConcurrencyException("更新代办服务销售单失败");
                }
            }
        }

        /// <summary>
        /// 车务代办删除销售代办服务单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        public void DeleteSaleOrderAgent(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            #region 参数验证
            if (tran == null)
            {
                throw new DataAccessException("数据库事务不能为空");
            }
            if (dicParameter == null)
            {
                throw new DataAccessException("参数dicParameter不能为空");
            }
            // Besides the header id and #UPDATE_CONTROL_ID#, #USER_ID# is required;
            // UpdateSaleOrderAgent copies all three into this dictionary before calling.
            if (!dicParameter.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicParameter["#USER_ID#"]))
            {
                throw new DataAccessException("参数#USER_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("#SALE_ORDER_AGENT_ID#") || string.IsNullOrEmpty(dicParameter["#SALE_ORDER_AGENT_ID#"]))
            {
                throw new DataAccessException("参数#SALE_ORDER_AGENT_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicParameter["#UPDATE_CONTROL_ID#"]))
            {
                throw new DataAccessException("参数#UPDATE_CONTROL_ID#不能为空");
            }
            #endregion

            // Details are deleted only after the header delete affects exactly one row, using the
            // same dictionary, which carries no #AGENT_ITEM_CODE_NOTIN_LIST# token on this path.
            if (1 == DBHelper.UpdateDataInfo(string.Format("{0}{1}", SQLPATH, "删除代办服务销售单"), dicParameter, tran))
            {
                //删除主表成功，删除明细表
                DeleteSaleOrderAgentDetail(tran, dicParameter);
            }
            else
            {
                // Reached when the header delete did not affect exactly one row; the details are
                // left as they are.
                throw new ConcurrencyException("删除代办服务销售单和销售单细则失败");
            }
        }

        #endregion

        #region 回填财务收款
        /// <summary>
        /// 财务收款更新销售代办服务单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        public void UpdateSaleOrderByReceived(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            #region 参数验证

            if (tran == null)
            {
                throw new DataAccessException("数据库事务不能为空");
            }
            if (dicParameter == null)
            {
                throw new DataAccessException("参数dicParameter不能为空");
            }
            if (!dicParameter.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicParameter["#UPDATE_CONTROL_ID#"]))
            {
                throw new DataAccessException("参数#UPDATE_CONTROL_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("#SALE_ORDER_AGENT_ID#") || string.IsNullOrEmpty(dicParameter["#SALE_ORDER_AGENT_ID#"]))
            {
                throw new DataAccessException("参数#SALE_ORDER_AGENT_ID#不能为空");
            }
            // Only #TOTAL_AMOUNT# is checked as a number: "350" passes, an empty value fails the
            // presence check, and "x" or "-5" fail below.
            if (!dicParameter.ContainsKey("#TOTAL_AMOUNT#") || string.IsNullOrEmpty(dicParameter["#TOTAL_AMOUNT#"]))
            {
                throw new DataAccessException("参数#TOTAL_AMOUNT#不能为空");
            }
            if (!dicParameter.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicParameter["#USER_ID#"]))
            {
                throw new DataAccessException("参数#USER_ID#不能为空");
            }

            double decTmp = 0;
            if (!double.TryParse(dicParameter["#TOTAL_AMOUNT#"], out decTmp))
            {
                throw new DataAccessException("参数#TOTAL_AMOUNT#必须为有效数字");
            }
            if (decTmp < 0)
            {
                throw new DataAccessException("参数#TOTAL_AMOUNT#不能为负数");
            }

            #endregion

            // A finance receipt always sets state 2, the same value AddSaleOrderAgent uses for a
            // nonzero received amount; Add throws if the caller already supplied the key.
            dicParameter.Add("#SALE_AGENT_STATE#", "2");
            // Exactly one header row must change; any other count throws with the message that the
            // order has already been modified.
            if (1 != DBHelper.UpdateDataInfo(string.Format("{0}{1}", SQLPATH, "财务收款更新代办服务销售单"), dicParameter, tran))
            {
                throw new ConcurrencyException("该代办服务销售单数据已经被修改");
            }
        }
        #endregion

        #region 销售代办服务单细则

        /// <summary>
        /// 车务代办新增销售代办服务单细则
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        private void AddSaleOrderAgentDetail(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // There are no checks here, because both callers build the dictionary with header id,
            // dealer, brand, fee, user and item tokens before each call; any count other than 1
            // throws.
            if (1 != DBHelper.UpdateDataInfo(string.Format("{0}{1}", SQLPATH, "车务代办新增代办服务销售单细则"), dicParameter, tran))
            {
                throw new ConcurrencyException("新增代办服务销售单细则失败");
            }
        }

        /// <summary>
        /// 车务代办删除销售代办服务单细则
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        private void DeleteSaleOrderAgentDetail(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            //#SALE_ORDER_AGENT_ID#、#UPDATE_CONTROL_ID#、#AGENT_ITEM_CODE_NOTIN_LIST#、#USER_ID#
            DBHelper.UpdateDataInfo(string.Format("{0}{1}", SQLPATH, "删除代办服务销售单细则"), dicParameter, tran);
        }
        #endregion

        #region private

        /// <summary>
        /// 验证服务项目是否重复
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns>true可以添加，false不可添加</returns>
        private bool CheckSaleOrderAgentDetailCode(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Runs the repeated item code query for the order named by #SALE_ORDER_AGENT_ID# in
            // the same transaction, after the caller's inserts and deletes.
            DataTable dtOD = DBHelper.QueryDataFromConfig(string.Format("{0}{1}", SQLPATH, "查询代办服务销售单细则重复AGENT_ITEM_CODE"), dicParameter, tran);
            // A null table or one with no rows returns true; any returned row returns false, which
            // makes UpdateSaleOrderAgent throw ConcurrencyException.
            return !(dtOD != null && dtOD.Rows != null && dtOD.Rows.Count != 0 && dtOD.Rows[0] != null);
        }
        #endregion
    }
}
