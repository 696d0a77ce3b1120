/*
 * Provides sale-order data access for recording a dealer customer's purchase intent, checking a
 * sale price against the dealer's lowest allowed price, and loading the agent-service and
 * accessory rows used for printing. The insert method checks its required keys before writing and
 * runs inside the caller's transaction. The price check reads price data through DProduct and
 * turns every non-passing case into an exception. The two print queries build SQL with
 * SqlQueryParser, adding the order-line filter through the SALE_ORDER_D_ID key of the parameter
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.Car;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DSaleOrder
    {
        public int AddIntentCust4SelDlr(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Each required key must be present and non-empty, and the checks run in this order,
            // so only the first missing key is reported.
            if (!dicParam.ContainsKey("INTENT_CUST_NO") || string.IsNullOrEmpty(dicParam["INTENT_CUST_NO"]))
            {
                throw new Exception("缺少参数INTENT_CUST_NO.");
            }
            
            if (!dicParam.ContainsKey("DLR_CUST_NO") || string.IsNullOrEmpty(dicParam["DLR_CUST_NO"]))
            {
                throw new Exception("缺少参数DLR_CUST_NO.");
            }

            if (!dicParam.ContainsKey("CREATOR") || string.IsNullOrEmpty(dicParam["CREATOR"]))
            {
                throw new Exception("缺少参数CREATOR.");
            }

            if (!dicParam.ContainsKey("BUY_MODLE_ID") || string.IsNullOrEmpty(dicParam["BUY_MODLE_ID"]))
            {
                throw new Exception("缺少参数BUY_MODLE_ID.");
            }

            if (!dicParam.ContainsKey("CA_EMP_ID") || string.IsNullOrEmpty(dicParam["CA_EMP_ID"]))
            {
                throw new Exception("缺少参数CA_EMP_ID.");
            }

            if (!dicParam.ContainsKey("SMALL_CAR_TYPE_CODE") || string.IsNullOrEmpty(dicParam["SMALL_CAR_TYPE_CODE"]))
            {
                throw new Exception("缺少参数SMALL_CAR_TYPE_CODE.");
            }

            if (!dicParam.ContainsKey("CAR_COLOR_NAME") || string.IsNullOrEmpty(dicParam["CAR_COLOR_NAME"]))
            {
                throw new Exception("缺少参数CAR_COLOR_NAME.");
            }
            
            // BUY_MODLE_ID is written to the BUY_FORM column and SMALL_CAR_TYPE_CODE to
            // INTENT_CAR_TYPE. CREATOR fills both CREATOR and MODIFIER, SYS_GUID() supplies
            // UPDATE_CONTROL_ID, and the other columns take fixed literals.
            int nRes = SqlQueryParser.Update(@"INSERT INTO T_MDM_DLR_CUST_INTENT
                  (INTENT_CUST_NO,
                   DLR_CUST_NO,
                   CA_EMP_ID,
                   BUY_FORM,
                   INTENT_CAR_TYPE,
                   CAR_LICENSE_STATUS,
                   INTENT_LEVEL,
                   INTENT_CUST_TYPE,
                   INTENT_CAR_COLOR,
                   CREATOR,
                   MODIFIER,
                   IS_ENABLE,
                   UPDATE_CONTROL_ID)
                VALUES
                  (@INTENT_CUST_NO,
                   @DLR_CUST_NO,
                   @CA_EMP_ID,
                   @BUY_MODLE_ID,
                   @SMALL_CAR_TYPE_CODE,
                   '4',
                   'D',
                   '2',
                   @CAR_COLOR_NAME,
                   @CREATOR,
                   @CREATOR,
                   '1',
                   SYS_GUID())", dicParam, tran, "INTENT_CUST_NO", "DLR_CUST_NO", "BUY_MODLE_ID",
                                                              "CA_EMP_ID", "SMALL_CAR_TYPE_CODE", "CAR_COLOR_NAME", 
                                                              "CREATOR");
            // A result of zero or less is reported as ConcurrencyException rather than returned,
            // so callers only ever receive a positive value.
            if (nRes <= 0)
            {
                throw new ConcurrencyException();
            }

            return nRes;
        }

        /// <summary>
        /// 检测零售价格不能低于商务政策中的最低零售价格
        /// </summary>
        public string CheckFactPriceLessThenLowerestPrice(string dlr_id, string car_config_id, string color_id, string incolor_id, string fact_price)
        {
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            dicParam["CAR_CONFIG_ID"] = car_config_id;
            dicParam["CAR_COLOR_ID"] = color_id;
            dicParam["CAR_INCOLOR_ID"] = incolor_id;
            dicParam["DLR_ID"] = dlr_id;
            DProduct dProduct = new DProduct();
            // A null transaction is passed, so the price lookup does not run inside any caller's
            // transaction.
            IDictionary<string, object> dicOut = dProduct.QueryDlrProductPrice(null, dicParam);
            // Any return flag other than "1" means the lookup failed, and the method throws
            // instead of returning a failure value.
            if (dicOut[MessageType.消息返回标记].ToString() == "1")
            {
                DataTable dt = dicOut[StaticConstant.DT_RESULT] as DataTable;
                if (dt.Rows.Count > 0)
                {
                    // Only the first returned row is used. A DBNull LOWEST_PRICE becomes an empty
                    // string, and decimal.Parse then throws FormatException once a fact price is
                    // given.
                    string LOWEST_PRICE = dt.Rows[0]["LOWEST_PRICE"].ToString();
                    string SALE_PRICE = dt.Rows[0]["SALE_PRICE"].ToString();
                    // An empty or null fact_price skips the comparison, and the method still
                    // returns "1".
                    if (!string.IsNullOrEmpty(fact_price))
                    {
                        // The comparison uses decimal values. For example, fact_price "99000"
                        // against LOWEST_PRICE "100000" throws, while "100000" against "100000"
                        // passes because the test is strictly less-than.
                        if (decimal.Parse(fact_price) < decimal.Parse(LOWEST_PRICE))
                        {
                            throw new Exception("销售价格不能低于商务政策最低售价(" + LOWEST_PRICE + "元).");                          
                        }
                       
                    }

                    return "1";
                }
                else
                {
                    // If the lookup succeeds but returns no rows, the method throws; it never
                    // reports a missing price as success.
                    throw new Exception("该车型商务政策数据不全,不能销售！");
                }
            }
            else   
            {
                throw new Exception("请检查车型是否有授权，或者车身色、内饰色是否被禁用！");
            }

        }

        /// <summary>
        /// 查询打印代办数据
        /// </summary>
        public DataTable QueryPrintAgentData(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlPaser = new SqlQueryParser();
            // The WHERE clause joins the two tables, so an agent header with no enabled detail row
            // whose code is 'c' or '1' yields no rows. NVL turns a null price into '0'.
            sqlPaser.Sql(
                @"SELECT 
                       AGEM.SALE_ORDER_AGENT_ID,
                       AGEM.SALE_ORDER_D_ID,
                       AGEM.AGENT_TYPE,AGENT_ITEM_NAME,AGENT_ITEM_CODE,  
                       NVL(AGED.AGENT_ITEM_PRICE,'0') AGENT_ITEM_PRICE/*车船税、购置税*/
                  FROM T_VE_BU_SALE_ORDER_AGENT AGEM, T_VE_BU_SALE_ORDER_AGENT_D AGED
                 WHERE 1 = 1
                   AND AGED.SALE_ORDER_AGENT_ID = AGEM.SALE_ORDER_AGENT_ID
                   AND AGED.Is_Enable = '1'
                   AND AGEM.IS_ENABLE='1'
                   AND AGED.AGENT_ITEM_CODE IN ('c','1')");


            // The line filter is tied to the SALE_ORDER_D_ID key and bound as CHAR.
            sqlPaser.Sql("SALE_ORDER_D_ID", "AND AGEM.SALE_ORDER_D_ID=@SALE_ORDER_D_ID", DbDataType.CHAR);

            return sqlPaser.Query(dicParam, null);
        }

        /// <summary>
        /// 查询打印精品备件数据
        /// </summary>
        public DataTable QueryPrintCarAcceDetail(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlPaser = new SqlQueryParser();
            // DD.IS_ENABLE sits in the ON clause, so an enabled accessory header with no enabled
            // detail still appears once with a null PART_NAME. A header with several details
            // repeats once per detail, each time with the same PERSENT_AMOUNT.
            sqlPaser.Sql(@"SELECT DH.SALE_ORDER_ACCE_ID, /*精品销售单id*/
                   DD.PART_NAME /*备件名称*/,
                   nvl(DH.PERSENT_AMOUNT,'0') PERSENT_AMOUNT/*赠送金额*/
              FROM T_VE_BU_SALE_ORDER_ACCE DH
              LEFT JOIN T_VE_BU_SALE_ORDER_ACCE_D DD
                ON DH.SALE_ORDER_ACCE_ID = DD.SALE_ORDER_ACCE_ID
                  AND DD.IS_ENABLE = 1
             WHERE 1 = 1
            AND dh.IS_ENABLE = 1");

            // This is the same SALE_ORDER_D_ID filter as the agent query, here applied to the
            // accessory header table.
            sqlPaser.Sql("SALE_ORDER_D_ID", "AND DH.SALE_ORDER_D_ID = @SALE_ORDER_D_ID", DbDataType.CHAR);

            return sqlPaser.Query(dicParam, null);
        }
    }
}
