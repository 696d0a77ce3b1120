/*
 * 功能描述：整车-单据-纳期信息查询-DataAccess层
*/
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.Common;
using System.Collections;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public class DDeliveryTime
    {
        private string strPath = "CYVATRA/整车管理/单据/纳期/";

        /// <summary>
        /// 根据ID查询当前单据纳期
        /// </summary>
        /// <param name="dicParam">入参数组</param>
        /// <returns>查询纳期</returns>
        public DataTable QueryCurDeliveryTime(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Validation runs before any query is built: LINK_ORDER_ID and BILL_TYPE must both be
            // present and non-empty, and a null dictionary fails in the else branch, each case
            // raising DataAccessException with the method name in its message.
            if (dicParam != null)
            {
                if (!dicParam.ContainsKey("LINK_ORDER_ID") || String.IsNullOrEmpty(dicParam["LINK_ORDER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DDeliveryTime.QueryCurDeliveryTime,获取关联单号ID失败！");
                }
                if (!dicParam.ContainsKey("BILL_TYPE") || String.IsNullOrEmpty(dicParam["BILL_TYPE"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DDeliveryTime.QueryCurDeliveryTime,获取单据类型失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DDeliveryTime.QueryCurDeliveryTime,获取数据输入参数失败！");
            }
            // Starts empty, so a BILL_TYPE other than "1" or "2" (for example "3") passes
            // validation yet returns a table with no rows and no columns.
            DataTable dtResult = new DataTable();

            // BILL_TYPE is compared as an exact string, so values such as " 1" or "01" match
            // neither branch.
            if (dicParam["BILL_TYPE"] == "1")
            {
                SqlQueryParser sqlQuery = new SqlQueryParser();
                // Turns the detail rows into one row: each BACK_TIME_TYPE becomes a label, e.g.
                // 'TYPE' || 4 = 'TYPE4', and PIVOT with MAX(FEEDBACK_DATE) puts that date in
                // column TYPE4; a type outside 1 to 9 matches no IN entry and is dropped. The
                // EXISTS subquery opened here limits details to headers matching the conditions
                // that follow.
                sqlQuery.Sql("SELECT \r\n                               TYPE1 /*首次到店预计日期*/,\r\n                               TYPE2 /*首次到库预计日期*/,\r\n                               TYPE3 /*首次预计车辆下线日*/,\r\n                               TYPE4 /*预计到店日期*/,\r\n                               TYPE5 /*预计到库日期*/,\r\n                               TYPE6 /*预计车辆下线日期*/,\r\n                               TYPE7 /*实际到店日期*/,\r\n                               TYPE8 /*实际到库日期*/,\r\n                               TYPE9 /*实际车辆下线日期*/\r\n                          FROM (SELECT DTD.FEEDBACK_DATE,\r\n                                       'TYPE' || DTD.BACK_TIME_TYPE DELIVERY_NOTE_TYPE\r\n                                  FROM T_VE_BU_DELIVERY_TIME_D DTD\r\n                                 WHERE " +
                "  EXISTS (SELECT 1\r\n                      FROM T_VE_BU_DELIVERY_TIME DT\r\n                     WHERE DT.DELIVERY_TIME_ID = DTD.DELIVERY_TIME_ID ");
                // This and the next fragment land inside the still-open EXISTS subquery, so they
                // must stay between the opening fragment and the one that closes its parenthesis.
                sqlQuery.Sql("LINK_ORDER_ID", "       AND DT.LINK_ORDER_ID = @LINK_ORDER_ID");
                // RELATE_TYPE is read from the dictionary given to Query but, unlike LINK_ORDER_ID
                // and BILL_TYPE, is not checked above.
                sqlQuery.Sql("RELATE_TYPE", "           AND DT.RELATE_TYPE = @RELATE_TYPE");
                // Closes the EXISTS parenthesis before the IS_LAST_BACK = '1' filter on detail
                // rows; with no non-pivoted columns left, all matching headers are folded into a
                // single result row.
                sqlQuery.Sql("        )   AND DTD.IS_LAST_BACK = '1'\r\n                                 ORDER BY DTD.BACK_TIME_TYPE) X PIVOT(MAX(FEEDBACK_DATE) FOR DELIVERY_NOTE_TYPE IN ('TYPE1' TYPE1, 'TYPE2' TYPE2, 'TYPE3' TYPE3, 'TYPE4' TYPE4, 'TYPE5' TYPE5, 'TYPE6' TYPE6, 'TYPE7' TYPE7, 'TYPE8' TYPE8, 'TYPE9' TYPE9)) PVT\r\n                        ");

                dtResult = sqlQuery.Query(dicParam);
            }
            else if (dicParam["BILL_TYPE"] == "2")
            {
                SqlQueryParser sqlQuery = new SqlQueryParser();
                // Unlike bill type 1, header and detail are joined directly and header columns are
                // selected too; PIVOT groups by those non-pivoted columns, so each distinct
                // combination of LINK_ORDER_CODE, translated RELATE_TYPE, ANSWER_NODE_TIME and
                // ANSWER_NODE_NAME yields its own row with TYPE1 to TYPE9.
                sqlQuery.Sql("SELECT LINK_ORDER_CODE /*采购单号*/,\r\n                               RELATE_TYPE /*采购单类型*/,\r\n                               ANSWER_NODE_TIME /*纳期当前节点时间*/,\r\n                               ANSWER_NODE_NAME /*纳期当前节点*/,\r\n                               TYPE1 /*首次到店预计日期*/,\r\n                               TYPE2 /*首次到库预计日期*/,\r\n                               TYPE3 /*首次预计车辆下线日*/,\r\n                               TYPE4 /*预计到店日期*/,\r\n                               TYPE5 /*预计到库日期*/,\r\n                               TYPE6 /*预计车辆下线日期*/,\r\n                               TYPE7 /*实际到店日期*/,\r\n                               TYPE8 /*实际到库日期*/,\r\n                               TYPE9 /*实际车辆下线日期*/\r\n                          FROM (SELECT DTD.FEEDBACK_DATE,\r\n                                       'TYPE' || DTD.BACK_TIME_TYPE DELIVERY_NOTE_TYPE,\r\n                                       DT.LINK_ORDER_CODE,\r\n                                       F_DB_GETLOOKVALUE('VE0153', DT.RELATE_TYPE, '') RELATE_TYPE,\r\n                                       DT.ANSWER_NODE_TIME,\r\n                                       F_DB_GETLOOKVALUE('VE0107', DT.ANSWER_NODE, '') ANSWER_NODE_NAME\r\n                                  FROM T_VE_BU_DELIVERY_TIME_D DTD, T_VE_BU_DELIVERY_TIME DT\r\n                                 WHERE DT.DELIVERY_TIME_ID = DTD.DELIVERY_TIME_ID\r\n                        ");
                // These conditions are appended straight after the join condition, so they must
                // come before the closing fragment that adds IS_LAST_BACK and the pivot.
                sqlQuery.Sql("LINK_ORDER_ID", "           AND DT.LINK_ORDER_ID = @LINK_ORDER_ID");
                sqlQuery.Sql("RELATE_TYPE", "           AND DT.RELATE_TYPE = @RELATE_TYPE");
                sqlQuery.Sql("           AND DTD.IS_LAST_BACK = '1'\r\n                                 ORDER BY DTD.BACK_TIME_TYPE) X PIVOT(MAX(FEEDBACK_DATE) FOR DELIVERY_NOTE_TYPE IN ('TYPE1' TYPE1, 'TYPE2' TYPE2, 'TYPE3' TYPE3, 'TYPE4' TYPE4, 'TYPE5' TYPE5, 'TYPE6' TYPE6, 'TYPE7' TYPE7, 'TYPE8' TYPE8, 'TYPE9' TYPE9)) PVT \r\n                        ");

                dtResult = sqlQuery.Query(dicParam);
            }
            return dtResult;
        }

        /// <summary>
        /// 根据ID查询纳期
        /// </summary>
        /// <param name="dicParam">入参数组</param>
        /// <returns>查询纳期</returns>
        public DataTable QueryAllDeliveryTime(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Same checks as QueryCurDeliveryTime, with this method's name in the messages.
            if (dicParam != null)
            {
                if (!dicParam.ContainsKey("LINK_ORDER_ID") || String.IsNullOrEmpty(dicParam["LINK_ORDER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DDeliveryTime.QueryAllDeliveryTime,获取关联单号ID失败！");
                }
                if (!dicParam.ContainsKey("BILL_TYPE") || String.IsNullOrEmpty(dicParam["BILL_TYPE"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DDeliveryTime.QueryAllDeliveryTime,获取单据类型失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DDeliveryTime.QueryAllDeliveryTime,获取数据输入参数失败！");
            }
            DataTable dtResult = new DataTable();
            if (dicParam["BILL_TYPE"] == "1")
            {
                SqlQueryParser sqlQuery = new SqlQueryParser();
                // Reads only header rows flagged IS_LAST_BACK = '1', one result row per header;
                // WHERE 1 = 1 lets every following fragment start with AND.
                sqlQuery.Sql("SELECT LINK_ORDER_CODE /*采购单号*/,\r\n                               F_DB_GETLOOKVALUE('VE0153', DT.RELATE_TYPE, '') RELATE_TYPE_NAME /*关联单类型*/,\r\n                               F_DB_GETLOOKVALUE('VE0107', DT.ANSWER_NODE, '') ANSWER_NODE_NAME /*纳期当前节点时间*/,\r\n                               DT.ANSWER_NODE_TIME /*纳期当前节点*/\r\n                          FROM T_VE_BU_DELIVERY_TIME DT\r\n                         WHERE 1 = 1\r\n                           AND DT.IS_LAST_BACK = '1'\r\n                        ");
                // For bill type 1 only LINK_ORDER_ID narrows the headers, so rows of every
                // RELATE_TYPE for that order are returned.
                sqlQuery.Sql("LINK_ORDER_ID", "   AND DT.LINK_ORDER_ID = @LINK_ORDER_ID");
                // ORDER BY has to be the last fragment, after every filter, or the SQL would place
                // a condition after it.
                sqlQuery.Sql("ORDER BY ANSWER_NODE_TIME ASC");

                dtResult = sqlQuery.Query(dicParam);
            }
            else if (dicParam["BILL_TYPE"] == "2")
            {

                SqlQueryParser sqlQuery = new SqlQueryParser();
                sqlQuery.Sql("SELECT LINK_ORDER_CODE /*采购单号*/,\r\n                               F_DB_GETLOOKVALUE('VE0153', DT.RELATE_TYPE, '') RELATE_TYPE_NAME /*关联单类型*/,\r\n                               F_DB_GETLOOKVALUE('VE0107', DT.ANSWER_NODE, '') ANSWER_NODE_NAME /*纳期当前节点时间*/,\r\n                               DT.ANSWER_NODE_TIME /*纳期当前节点*/\r\n                          FROM T_VE_BU_DELIVERY_TIME DT\r\n                         WHERE 1 = 1\r\n                           AND DT.IS_LAST_BACK = '1'\r\n                        ");
                sqlQuery.Sql("LINK_ORDER_ID", "   AND DT.LINK_ORDER_ID = @LINK_ORDER_ID");
                // Bill type 2 differs from type 1 only by this extra RELATE_TYPE filter.
                sqlQuery.Sql("RELATE_TYPE", "   AND DT.RELATE_TYPE = @RELATE_TYPE");
                sqlQuery.Sql("ORDER BY ANSWER_NODE_TIME ASC");

                dtResult = sqlQuery.Query(dicParam);
            }
            return dtResult;
        }


        /// <summary>
        /// 根据ID查询纳期节点信息
        /// </summary>
        /// <param name="dicParam">入参数组</param>
        /// <returns>查询纳期</returns>
        public DataTable QueryDeliveryTimeNodeFlow(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Only LINK_ORDER_ID is required here; BILL_TYPE is neither checked nor used, so both
            // bill types run the same query.
            if (dicParam != null)
            {
                if (!dicParam.ContainsKey("LINK_ORDER_ID") || String.IsNullOrEmpty(dicParam["LINK_ORDER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DDeliveryTime.QueryDeliveryTimeNodeFlow,获取关联单号ID失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DDeliveryTime.QueryDeliveryTimeNodeFlow,获取数据输入参数失败！");
            }
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // Joins node rows to their header and keeps only node rows flagged IS_LAST_BACK = '1',
            // giving one row per such node with its previous and current node names translated by
            // F_DB_GETLOOKVALUE and the current node's expected date.
            sqlQuery.Sql("SELECT DT.LINK_ORDER_CODE, /*关联单据编码*/\r\n                               F_DB_GETLOOKVALUE('VE0153', DT.RELATE_TYPE, '') RELATE_TYPE, /*关联类型*/\r\n                               DT.ANSWER_NODE_TIME, /*前置节点时间*/\r\n                               F_DB_GETLOOKVALUE('VE0107', DTN.PRE_NODE, '') PRE_NODE_NAME, /*前置节点*/\r\n                               F_DB_GETLOOKVALUE('VE0107', DTN.CUR_NODE, '') CUR_NODE_NAME, /*当前节点*/\r\n                               DTN.CUR_INTENT_DATE /*当前节点预计时间*/\r\n                          FROM T_VE_BU_DELIVERY_TIME_NODE DTN, T_VE_BU_DELIVERY_TIME DT\r\n                         WHERE DTN.DELIVERY_TIME_ID = DT.DELIVERY_TIME_ID\r\n                           AND DTN.IS_LAST_BACK = '1'\r\n                        ");
            sqlQuery.Sql("LINK_ORDER_ID", "   AND DT.LINK_ORDER_ID = @LINK_ORDER_ID");

            // No ORDER BY is added, so row order is left to the database.
            return sqlQuery.Query(dicParam);
        }
    }
}
