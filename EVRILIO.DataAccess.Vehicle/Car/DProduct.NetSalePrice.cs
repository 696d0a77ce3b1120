/*
 * Stores a dealer's sale-price settings for a car configuration and colour pair, and the gift
 * accessory links tied to each price, in two tables. Rows are made inactive with IS_ENABLE '0'
 * rather than removed. SaveNetSalePrice drives the usual path: for each price entry it cancels the
 * old price and its accessory links when an id is given. It then inserts a new price through
 * AddNetSalePrice and links every AccList accessory to the new price id through
 * AddProductPersenetAcce. Both add methods first disable enabled rows for the same dealer,
 * configuration and colours, found by a COUNT query, before inserting an enabled row with a fresh
 * GUID. Price writes match UPDATE_CONTROL_ID and renew it with SYS_GUID(), so a stale value
 * changes zero rows and raises ConcurrencyException; every write runs on the caller's transaction,
 * and new ids are written back into the input dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    public partial class DProduct
    {

        /// <summary>
        /// 专营店产品精品关系保存
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public string AddProductPersenetAcce(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Every key checked here must be in dicData itself. SaveNetSalePrice copies only the
            // price id, configuration, colours and brand code into each accessory entry, so
            // DLR_ID, USER_ID, ACCE_NO and ACCE_PRICE must already be in every AccList item.
            if (!dicData.ContainsKey("DLR_ID") || String.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                throw new DataAccessException("传入参数DLR_ID为空！");
            }
            if (!dicData.ContainsKey("USER_ID") || String.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("传入参数USER_ID为空！");
            }
            if (!dicData.ContainsKey("CAR_CONFIG_ID") || String.IsNullOrEmpty(dicData["CAR_CONFIG_ID"]))
            {
                throw new DataAccessException("传入参数CAR_CONFIG_ID为空！");
            }
            if (!dicData.ContainsKey("CAR_INCOLOR_ID") || String.IsNullOrEmpty(dicData["CAR_INCOLOR_ID"]))
            {
                throw new DataAccessException("传入参数CAR_INCOLOR_ID为空！");
            }
            if (!dicData.ContainsKey("CAR_COLOR_ID") || String.IsNullOrEmpty(dicData["CAR_COLOR_ID"]))
            {
                throw new DataAccessException("传入参数CAR_COLOR_ID为空！");
            }
            if (!dicData.ContainsKey("ACCE_NO") || String.IsNullOrEmpty(dicData["ACCE_NO"]))
            {
                throw new DataAccessException("传入参数ACCE_NO为空！");
            }
            if (!dicData.ContainsKey("ACCE_PRICE") || String.IsNullOrEmpty(dicData["ACCE_PRICE"]))
            {
                throw new DataAccessException("传入参数ACCE_PRICE为空！");
            }
            // Decimal.Parse throws FormatException for non-numeric text, and zero passes this
            // check: "0" is accepted and "-0.01" is rejected.
            if (Decimal.Parse(dicData["ACCE_PRICE"].ToString()) < 0)
            {
                throw new DataAccessException("传入参数ACCE_PRICE不能小于0！");
            }
            int _result;
            // The existence check uses the dealer, config and both colours. The disabling update
            // matches the same values but skips links of the current CAR_SALE_PRICE_ID, so dicData
            // needs that value here too.
            if (CheckProductPersenetAcceExists(tran, dicData))
            {

                // Only IS_ENABLE, the modifier and the control fields change. Example:
                // SaveNetSalePrice links accessories A then B to price P. The call for B finds A
                // enabled, but A carries P, so it is skipped and A and B both stay enabled. Links
                // left from an older price for the same dealer, configuration and colours are
                // disabled.
                string _strSql = @" UPDATE T_VE_DB_ACCE_PERSENET T
                                           SET T.IS_ENABLE         = '0',
                                               T.LAST_UPDATED_DATE = SYSDATE,
                                               T.UPDATE_CONTROL_ID = SYS_GUID(),
                                               T.MODIFIER          = @USER_ID
                                         WHERE 1 = 1
                                           AND T.CAR_SALE_PRICE_ID <> @CAR_SALE_PRICE_ID
                                           AND T.DLR_ID = @DLR_ID
                                           AND T.CAR_CONFIG_ID = @CAR_CONFIG_ID
                                           AND T.CAR_INCOLOR_ID = @CAR_INCOLOR_ID
                                           AND T.CAR_COLOR_ID = @CAR_COLOR_ID";

                // This row count is overwritten by the insert below, so disabling zero rows is not
                // treated as an error.
                _result = SqlQueryParser.Update(_strSql, dicData, tran, "USER_ID", "CAR_SALE_PRICE_ID", "DLR_ID",
                    "CAR_CONFIG_ID", "CAR_INCOLOR_ID", "CAR_COLOR_ID");
            }
            // The new id overwrites any ACCE_PERSONET_ID already in the caller's dictionary. This
            // happens each time SaveNetSalePrice reuses the same AccList entry for another price.
            string newId = StringHelper.GetGUID();
            dicData["ACCE_PERSONET_ID"] = newId;
            // CREATOR and MODIFIER both take USER_ID, and the row starts enabled with a
            // database-generated control id. ACCE_NAME and CAR_BRAND_CODE are bound but not
            // validated above.
            string _Sql = @"INSERT INTO T_VE_DB_ACCE_PERSENET
                           (
                              ACCE_PERSONET_ID   ,/*精品赠送ID*/
                              CAR_SALE_PRICE_ID   ,/*产品网店销售价ID*/
                              CAR_CONFIG_ID   ,/*车型配置ID*/
                              CAR_INCOLOR_ID   ,/*内饰颜色ID*/
                              CAR_COLOR_ID   ,/*车身颜色ID*/
                              ACCE_NO   ,/*精品编码*/
                              ACCE_NAME   ,/*精品名称*/
                              ACCE_PRICE   ,/*精品价格*/
                              DLR_ID   ,/*专营店ID*/
                              CAR_BRAND_CODE   ,/*车辆品牌编码*/
                              CREATOR   ,/*创建人*/
                              CREATED_DATE   ,/*创建时间*/
                              MODIFIER   ,/*最后更新人员*/
                              LAST_UPDATED_DATE   ,/*最后更新时间*/
                              IS_ENABLE   ,/*是否可用*/
                              UPDATE_CONTROL_ID   /*并发控制字段*/
                           )
                           VALUES
                           (
                          @ACCE_PERSONET_ID,
                          @CAR_SALE_PRICE_ID,
                          @CAR_CONFIG_ID,
                          @CAR_INCOLOR_ID,
                          @CAR_COLOR_ID,
                          @ACCE_NO,
                          @ACCE_NAME,
                          @ACCE_PRICE,
                          @DLR_ID,
                          @CAR_BRAND_CODE,
                          @USER_ID,
                          SYSDATE,
                          @USER_ID,
                          SYSDATE,
                          1,
                          SYS_GUID()
                           )";

            _result = SqlQueryParser.Update(_Sql, dicData, tran, "ACCE_PERSONET_ID", "CAR_SALE_PRICE_ID",
                "CAR_CONFIG_ID", "CAR_INCOLOR_ID",
                "CAR_COLOR_ID", "ACCE_NO", "ACCE_NAME", "ACCE_PRICE", "DLR_ID", "CAR_BRAND_CODE", "USER_ID");
            // An insert that reports no affected row raises ConcurrencyException instead of
            // returning the id.
            if (_result <= 0)
            {
                throw new ConcurrencyException();
            }
            return newId;
        }


        /// <summary>
        /// 是否存在有效的产品赠送精品记录
        /// </summary>
        /// <param name="tran">数据库连接事务</param>
        /// <param name="dicData">参数</param>
        /// <returns>真,假</returns>
        private bool CheckProductPersenetAcceExists(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Counts enabled link rows matching the dealer, configuration and both colours in
            // dicData. It does not filter on CAR_SALE_PRICE_ID, so links of the current price also
            // make it true. COUNT yields one row, so Rows[0][0] is read directly and any count
            // above zero returns true.
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            sqlQueryParser.Sql(@"SELECT COUNT(1) /*检查是否存在纪录*/
                FROM T_VE_DB_ACCE_PERSENET A
               WHERE 1 = 1
                 AND A.IS_ENABLE='1'");
            sqlQueryParser.Sql("DLR_ID", "  AND A.DLR_ID = @DLR_ID");
            sqlQueryParser.Sql("CAR_CONFIG_ID", "  AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID");
            sqlQueryParser.Sql("CAR_COLOR_ID", "  AND A.CAR_COLOR_ID = @CAR_COLOR_ID");
            sqlQueryParser.Sql("CAR_INCOLOR_ID", "  AND A.CAR_INCOLOR_ID=@CAR_INCOLOR_ID");
            DataTable dt = sqlQueryParser.Query(dicData);
            return int.Parse(dt.Rows[0][0].ToString()) > 0;
        }

        /// <summary>
        /// 取消产品赠送精品
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public string CancelAccePersonet(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // USER_ID is not checked here. Every enabled or disabled link of this price id and
            // dealer is set to '0'.
            if (!dicData.ContainsKey("CAR_SALE_PRICE_ID") || String.IsNullOrEmpty(dicData["CAR_SALE_PRICE_ID"]))
            {
                throw new DataAccessException("传入参数CAR_SALE_PRICE_ID为空！");
            }
            if (!dicData.ContainsKey("DLR_ID") || String.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                throw new DataAccessException("传入参数DLR_ID为空！");
            }
            // The SET list ends with a comma, so the MODIFIER fragment appended next completes it.
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            sqlQueryParser.Sql(
    @" Update T_VE_DB_ACCE_PERSENET T
                 Set T.IS_ENABLE         = '0',
                     T.LAST_UPDATED_DATE = SYSDATE,
                     T.UPDATE_CONTROL_ID = SYS_GUID(),");
            sqlQueryParser.Sql("USER_ID", "  T.MODIFIER          = @USER_ID");
            sqlQueryParser.Sql(@"   Where 1 = 1");
            sqlQueryParser.Sql("CAR_SALE_PRICE_ID", "     AND T.CAR_SALE_PRICE_ID = @CAR_SALE_PRICE_ID");
            sqlQueryParser.Sql("DLR_ID", "     and T.DLR_ID = @DLR_ID");
            int result = sqlQueryParser.Update(dicData, tran);
            // "0" means nothing matched, for example a price that never had accessories. No
            // exception is raised, which lets SaveNetSalePrice call this for any existing price.
            if (result > 0)
            {
                return "1";
            }
            else
            {
                return "0";
            } 
        }

        /// <summary>
        /// 保存专营店产品价格设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicDataList"></param>
        /// <param name="AccList"></param>
        /// <returns></returns>
        public string SaveNetSalePrice(DbTransaction tran, IList<IDictionary<string, string>> dicDataList,IList<IDictionary<string, string>> AccList)
        {
            // The catch replaces any failure in the loop, including validation errors and missing
            // keys, with one ConcurrencyException carrying a fixed message. Nothing is rolled back
            // here, so rows written for earlier entries stay in tran until its owner ends it.
            try
            {
                    foreach (IDictionary<string, string> dicData in dicDataList)
                    {
                        // An entry with a CAR_SALE_PRICE_ID replaces an existing price, whose row
                        // and accessory links are disabled first. CancelNetSalePrice also needs
                        // USER_ID and UPDATE_CONTROL_ID, and it throws when the control id no
                        // longer matches.
                        if (dicData.ContainsKey("CAR_SALE_PRICE_ID") && !String.IsNullOrEmpty(dicData["CAR_SALE_PRICE_ID"]))
                        {
                            CancelNetSalePrice(tran, dicData);
                            CancelAccePersonet(tran, dicData);
                        }
                        // AddNetSalePrice also disables any other enabled price for the same
                        // dealer, configuration and colours. It writes the returned id into
                        // dicData["CAR_SALE_PRICE_ID"].
                        string biggestId = AddNetSalePrice(tran, dicData);

                        // The same AccList dictionaries are reused and overwritten for every price
                        // entry. Example: two price entries and three accessories give six link
                        // rows, three per new price id. With an empty AccList only prices are
                        // saved.
                        foreach (IDictionary<string, string> accData in AccList)
                        {
                            accData["CAR_SALE_PRICE_ID"] = biggestId;
                            // AddNetSalePrice has already required the configuration and colour
                            // keys. A missing CAR_BRAND_CODE makes the indexer throw
                            // KeyNotFoundException, which the catch turns into
                            // ConcurrencyException.
                            accData["CAR_CONFIG_ID"] = dicData["CAR_CONFIG_ID"];
                            accData["CAR_INCOLOR_ID"] = dicData["CAR_INCOLOR_ID"];
                            accData["CAR_COLOR_ID"] = dicData["CAR_COLOR_ID"];
                            accData["CAR_BRAND_CODE"] = dicData["CAR_BRAND_CODE"];
                            AddProductPersenetAcce(tran, accData);
                        }
                    }
            }
            catch
            {
                throw new ConcurrencyException("保存产品价格设置失败！");
            }
            // "1" is also returned when dicDataList is empty and nothing was written.
            return "1";
        }


        /// <summary>
        /// 修改专营店产品价格设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public string UpdateNetSalePrice(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Edits one price row in place instead of inserting a new one. It first disables all
            // accessory links of that price and adds none back.
            if (!dicData.ContainsKey("CAR_SALE_PRICE_ID") || String.IsNullOrEmpty(dicData["CAR_SALE_PRICE_ID"]))
            {
                throw new DataAccessException("传入参数CAR_SALE_PRICE_ID为空！");
            }
            if (!dicData.ContainsKey("DLR_ID") || String.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                throw new DataAccessException("传入参数DLR_ID为空！");
            }
            if (!dicData.ContainsKey("USER_ID") || String.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("传入参数USER_ID为空！");
            }
            if (!dicData.ContainsKey("UPDATE_CONTROL_ID") || String.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("传入参数UPDATE_CONTROL_ID为空！");
            }

            // The row count of this accessory update is ignored, so a price with no links still
            // goes on to the price update.
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            sqlQueryParser.Sql(
   @" Update T_VE_DB_ACCE_PERSENET T
                 Set T.IS_ENABLE         = '0',
                     T.LAST_UPDATED_DATE = SYSDATE,
                     T.UPDATE_CONTROL_ID = SYS_GUID(),");
            sqlQueryParser.Sql("USER_ID", "  T.MODIFIER          = @USER_ID");
            sqlQueryParser.Sql(@"   Where 1 = 1");
            sqlQueryParser.Sql("CAR_SALE_PRICE_ID", "     AND T.CAR_SALE_PRICE_ID = @CAR_SALE_PRICE_ID");
            sqlQueryParser.Sql("DLR_ID", "     and T.DLR_ID = @DLR_ID");
            sqlQueryParser.Update(dicData, tran);
            sqlQueryParser = new SqlQueryParser();
            // Besides the supplied fields, POWER_LOWEST_PRICE, INSURE_PERSENT and MEMBER_PRICE are
            // reset to 0. END_DATE is set to the current time and IS_ENABLE to '1' whatever the
            // input says.
            sqlQueryParser.Sql(
@" UPDATE T_VE_DB_CAR_SALE_PRICE A");
            sqlQueryParser.Sql("NET_SALE_PRICE", "    SET A.NET_SALE_PRICE      = @NET_SALE_PRICE,");
            sqlQueryParser.Sql("LOWEST_PRICE", "    A.LOWEST_PRICE        = @LOWEST_PRICE,");
            sqlQueryParser.Sql(@"    A.POWER_LOWEST_PRICE  = 0,");
            sqlQueryParser.Sql("INVOICE_LIMIT_PRICE", "    A.INVOICE_LIMIT_PRICE = @INVOICE_LIMIT_PRICE,");
            sqlQueryParser.Sql("IS_PERSENT_ACCE", "    A.IS_PERSENT_ACCE     = @IS_PERSENT_ACCE,");
            sqlQueryParser.Sql("ACCE_PERSENT", "    A.ACCE_PERSENT        = @ACCE_PERSENT,");
            sqlQueryParser.Sql("IS_PERSENT_INSURE", "    A.IS_PERSENT_INSURE   = @IS_PERSENT_INSURE,");
            sqlQueryParser.Sql(@"    A.INSURE_PERSENT      = 0,");
            sqlQueryParser.Sql("CARNO_PRICE", "    A.CARNO_PRICE         = @CARNO_PRICE,");
            sqlQueryParser.Sql("IMPUTED_PRICE", "    A.IMPUTED_PRICE       = @IMPUTED_PRICE,");
            sqlQueryParser.Sql(@"    A.MEMBER_PRICE        = 0,");
            sqlQueryParser.Sql("BEGIN_DATE", "    A.BEGIN_DATE          = TO_DATE(@BEGIN_DATE, 'YYYY-MM-DD HH24 :MI :SS'),");
            sqlQueryParser.Sql(@"    A.END_DATE            = SYSDATE,
                A.IS_ENABLE           = '1',
                A.LAST_UPDATED_DATE   = SYSDATE,");
            sqlQueryParser.Sql("USER_ID", "    A.MODIFIER            = @USER_ID,");
            // A new SYS_GUID() replaces the control id on each successful update. The caller's
            // UPDATE_CONTROL_ID is then stale, and a later update or cancel with it changes no
            // row.
            sqlQueryParser.Sql(@"    A.UPDATE_CONTROL_ID = SYS_GUID()
                WHERE 1 = 1");
            sqlQueryParser.Sql("DLR_ID", "    AND A.DLR_ID = @DLR_ID");
            sqlQueryParser.Sql("CAR_SALE_PRICE_ID", "    AND A.CAR_SALE_PRICE_ID = @CAR_SALE_PRICE_ID");
            // Optimistic check: the row changes only while its control id still equals the value
            // the caller read.
            sqlQueryParser.Sql("UPDATE_CONTROL_ID", "    AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            int result = sqlQueryParser.Update(dicData, tran);
            // Zero rows means the id, dealer or control id did not match. The accessory links were
            // already disabled in tran before this throw.
            if (result <= 0)
            {
                throw new ConcurrencyException("修改产品价格设置失败！");
            }
            return "1";
        }


        /// <summary>
        /// 取消专营店产品价格设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public string CancelNetSalePrice(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Only an enabled row is disabled. Example: the caller read control id X and another
            // save renewed it to Y, so the WHERE misses, nothing changes and ConcurrencyException
            // is thrown; a row already disabled behaves the same way.
            if (!dicData.ContainsKey("CAR_SALE_PRICE_ID") || String.IsNullOrEmpty(dicData["CAR_SALE_PRICE_ID"]))
            {
                throw new DataAccessException("传入参数CAR_SALE_PRICE_ID为空！");
            }
            if (!dicData.ContainsKey("DLR_ID") || String.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                throw new DataAccessException("传入参数DLR_ID为空！");
            }
            if (!dicData.ContainsKey("USER_ID") || String.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("传入参数USER_ID为空！");
            }
            if (!dicData.ContainsKey("UPDATE_CONTROL_ID") || String.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("传入参数UPDATE_CONTROL_ID为空！");
            }

            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            sqlQueryParser.Sql(
@"UPDATE T_VE_DB_CAR_SALE_PRICE A
                SET
                A.IS_ENABLE           = '0',
                A.LAST_UPDATED_DATE   = SYSDATE,");
            // The modifier is recorded and the control id renewed, so a second cancel with the old
            // control id fails.
            sqlQueryParser.Sql("USER_ID", "    A.MODIFIER            = @USER_ID,");
            sqlQueryParser.Sql(
@"    A.UPDATE_CONTROL_ID = SYS_GUID()
                WHERE 1 = 1
                AND A.IS_ENABLE='1'");
            sqlQueryParser.Sql("DLR_ID", "    AND A.DLR_ID = @DLR_ID");
            sqlQueryParser.Sql("CAR_SALE_PRICE_ID", "    AND A.CAR_SALE_PRICE_ID = @CAR_SALE_PRICE_ID");
            sqlQueryParser.Sql("UPDATE_CONTROL_ID", "    AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            int result = sqlQueryParser.Update(dicData, tran);
            if (result <= 0)
            {
                throw new ConcurrencyException("禁用产品价格设置！");
            }
            return "1";
        }

        /// <summary>
        /// 增加专营店产品价格设置
        /// </summary>
        /// <returns>新增记录的产品网店销售价ID，失败则异常</returns>
        public string AddNetSalePrice(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // These keys are required. CAR_BRAND_CODE, IS_PERSENT_INSURE, INSURE_PERSENT and
            // BEGIN_DATE are optional, and IS_PERSENT_ACCE is only checked for presence.
            if (!dicData.ContainsKey("DLR_ID") || String.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                throw new DataAccessException("传入参数DLR_ID为空！");
            }
            if (!dicData.ContainsKey("USER_ID") || String.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("传入参数USER_ID为空！");
            }
            if (!dicData.ContainsKey("CAR_CONFIG_ID") || String.IsNullOrEmpty(dicData["CAR_CONFIG_ID"]))
            {
                throw new DataAccessException("传入参数CAR_CONFIG_ID为空！");
            }
            if (!dicData.ContainsKey("CAR_INCOLOR_ID") || String.IsNullOrEmpty(dicData["CAR_INCOLOR_ID"]))
            {
                throw new DataAccessException("传入参数CAR_INCOLOR_ID为空！");
            }
            if (!dicData.ContainsKey("CAR_COLOR_ID") || String.IsNullOrEmpty(dicData["CAR_COLOR_ID"]))
            {
                throw new DataAccessException("传入参数CAR_COLOR_ID为空！");
            }
            if (!dicData.ContainsKey("NET_SALE_PRICE") || String.IsNullOrEmpty(dicData["NET_SALE_PRICE"]))
            {
                throw new DataAccessException("传入参数NET_SALE_PRICE为空！");
            }
            if (!dicData.ContainsKey("LOWEST_PRICE") || String.IsNullOrEmpty(dicData["LOWEST_PRICE"]))
            {
                throw new DataAccessException("传入参数LOWEST_PRICE为空！");
            }
            if (!dicData.ContainsKey("INVOICE_LIMIT_PRICE") || String.IsNullOrEmpty(dicData["INVOICE_LIMIT_PRICE"]))
            {
                throw new DataAccessException("传入参数INVOICE_LIMIT_PRICE为空！");
            }
            if (!dicData.ContainsKey("IS_PERSENT_ACCE") || String.IsNullOrEmpty(dicData["IS_PERSENT_ACCE"]))
            {
                throw new DataAccessException("传入参数IS_PERSENT_ACCE为空！");
            }
            if (!dicData.ContainsKey("ACCE_PERSENT") || String.IsNullOrEmpty(dicData["ACCE_PERSENT"]))
            {
                throw new DataAccessException("传入参数ACCE_PERSENT为空！");
            }
            if (!dicData.ContainsKey("CARNO_PRICE") || String.IsNullOrEmpty(dicData["CARNO_PRICE"]))
            {
                throw new DataAccessException("传入参数CARNO_PRICE为空！");
            }
            if (!dicData.ContainsKey("IMPUTED_PRICE") || String.IsNullOrEmpty(dicData["IMPUTED_PRICE"]))
            {
                throw new DataAccessException("传入参数IMPUTED_PRICE为空！");
            }
            // double.Parse on the trimmed text throws FormatException for non-numeric input. Zero
            // passes these checks: "0" is accepted and "-1" is rejected.
            if (double.Parse(dicData["NET_SALE_PRICE"].ToString().Trim()) < 0)
            {
                throw new DataAccessException("传入的NET_SALE_PRICE参数必须为正数！");
            }
            if (double.Parse(dicData["LOWEST_PRICE"].ToString().Trim()) < 0)
            {
                throw new DataAccessException("传入的LOWEST_PRICE参数必须为正数！");
            }
            if (double.Parse(dicData["INVOICE_LIMIT_PRICE"].ToString().Trim()) < 0)
            {
                throw new DataAccessException("传入的INVOICE_LIMIT_PRICE参数必须为正数！");
            }
            if (double.Parse(dicData["ACCE_PERSENT"].ToString().Trim()) < 0)
            {
                throw new DataAccessException("传入的ACCE_PERSENT参数必须为正数！");
            }
            if (double.Parse(dicData["CARNO_PRICE"].ToString().Trim()) < 0)
            {
                throw new DataAccessException("传入的CARNO_PRICE参数必须为正数！");
            }
            if (double.Parse(dicData["IMPUTED_PRICE"].ToString().Trim()) < 0)
            {
                throw new DataAccessException("传入的IMPUTED_PRICE参数必须为正数！");
            }

            //查询专营店是否存在对应车型等信息价格设置,存在则先将原纪录改为无效
            if (CheckNetSalePriceSetExists(tran, dicData))
            {
                // This disable sets only IS_ENABLE. LAST_UPDATED_DATE, MODIFIER and
                // UPDATE_CONTROL_ID of the old rows keep their previous values, unlike in
                // CancelNetSalePrice.
                SqlQueryParser sqlQueryParser = new SqlQueryParser();
                sqlQueryParser.Sql(
    @"UPDATE T_VE_DB_CAR_SALE_PRICE A SET A.IS_ENABLE='0'
                   WHERE 1 = 1
                     AND A.IS_ENABLE='1'");
                sqlQueryParser.Sql("DLR_ID", "  AND A.DLR_ID = @DLR_ID");
                sqlQueryParser.Sql("CAR_CONFIG_ID", "  AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID");
                sqlQueryParser.Sql("CAR_COLOR_ID", "  AND A.CAR_COLOR_ID = @CAR_COLOR_ID");
                sqlQueryParser.Sql("CAR_INCOLOR_ID", "  AND A.CAR_INCOLOR_ID=@CAR_INCOLOR_ID");
                // The count is not checked; the check above has already shown that at least one
                // enabled row matched.
                int result = sqlQueryParser.Update(dicData, tran);
            }

            //增加新的
            string newId = StringHelper.GetGUID();
            // The insert binds @CAR_SALE_PRICE_ID from dicData, so the new id must be stored
            // before the statement is built. It also replaces the old id that SaveNetSalePrice
            // passed in.
            dicData["CAR_SALE_PRICE_ID"] = newId;
            SqlQueryParser _sqlQueryParser3 = new SqlQueryParser();
            // The 25 columns listed here must line up in order and count with the value fragments
            // appended below.
            _sqlQueryParser3.Sql(
@"INSERT INTO T_VE_DB_CAR_SALE_PRICE (
                CAR_SALE_PRICE_ID /*产品网店销售价ID*/,
                CAR_CONFIG_ID /*车型配置ID*/,
                CAR_INCOLOR_ID /*内饰颜色ID*/,
                CAR_COLOR_ID /*车身颜色ID*/,
                NET_SALE_PRICE /*销售价*/,
                LOWEST_PRICE /*最低销售价格*/,
                POWER_LOWEST_PRICE /*授权最低价*/,
                INVOICE_LIMIT_PRICE /*开票限价*/,
                IS_PERSENT_ACCE /*是否指定赠送精品*/,
                ACCE_PERSENT /*精品赠送额*/,
                IS_PERSENT_INSURE /*是否指定赠送保险*/,
                INSURE_PERSENT /*保险赠送额*/,
                CARNO_PRICE /*包牌价*/,
                IMPUTED_PRICE /*估算成本*/,
                MEMBER_PRICE /*会员价*/,
                BEGIN_DATE /*开始日期*/,
                END_DATE /*结束日期*/,
                DLR_ID /*专营店ID*/,
                CAR_BRAND_CODE /*品牌编码*/,
                CREATOR /*创建人*/,
                CREATED_DATE /*创建时间*/,
                MODIFIER /*最后更新人员*/,
                LAST_UPDATED_DATE /*最后更新时间*/,
                IS_ENABLE /*是否可用*/,
                UPDATE_CONTROL_ID /*并发控制字段*/
                )");
            _sqlQueryParser3.Sql("CAR_SALE_PRICE_ID", "  VALUES(@CAR_SALE_PRICE_ID,");
            _sqlQueryParser3.Sql("CAR_CONFIG_ID", "  @CAR_CONFIG_ID,");
            _sqlQueryParser3.Sql("CAR_INCOLOR_ID", "  @CAR_INCOLOR_ID,");
            _sqlQueryParser3.Sql("CAR_COLOR_ID", "  @CAR_COLOR_ID,");
            _sqlQueryParser3.Sql("NET_SALE_PRICE", "  @NET_SALE_PRICE,");
            _sqlQueryParser3.Sql("LOWEST_PRICE", "  @LOWEST_PRICE,");
            // Literal 0 for POWER_LOWEST_PRICE, the seventh column; MEMBER_PRICE later gets '0'
            // the same way.
            _sqlQueryParser3.Sql(@"   0,");
            _sqlQueryParser3.Sql("INVOICE_LIMIT_PRICE", "  @INVOICE_LIMIT_PRICE,");
            _sqlQueryParser3.Sql("IS_PERSENT_ACCE", "  @IS_PERSENT_ACCE,");
            _sqlQueryParser3.Sql("ACCE_PERSENT", "  @ACCE_PERSENT,");
            // Optional values go through AddValueOrNull, so an absent or empty value still fills
            // its slot with NULL and later values keep their positions.
            AddValueOrNull(_sqlQueryParser3, dicData, "IS_PERSENT_INSURE", "  @IS_PERSENT_INSURE,");
            AddValueOrNull(_sqlQueryParser3, dicData, "INSURE_PERSENT", "  @INSURE_PERSENT,");
            _sqlQueryParser3.Sql("CARNO_PRICE", "  @CARNO_PRICE,");
            _sqlQueryParser3.Sql("IMPUTED_PRICE", "  @IMPUTED_PRICE,");
            _sqlQueryParser3.Sql(@"   '0',");
            AddValueOrNull(_sqlQueryParser3, dicData, "BEGIN_DATE", "   TO_DATE(@BEGIN_DATE,'yyyy-MM-dd hh24:mi:ss'),");
            AddValueOrNull(_sqlQueryParser3, dicData, "BEGIN_DATE", "   TO_DATE(@BEGIN_DATE,'yyyy-MM-dd hh24:mi:ss'),");
            _sqlQueryParser3.Sql("DLR_ID", "  @DLR_ID,");
            _sqlQueryParser3.Sql("CAR_BRAND_CODE", "  @CAR_BRAND_CODE,");
            _sqlQueryParser3.Sql("USER_ID", "  @USER_ID,");
            _sqlQueryParser3.Sql(@"   SYSDATE,");
            _sqlQueryParser3.Sql("USER_ID", "  @USER_ID,");
            // '1' makes the new row the enabled price. SYS_GUID() gives the first control id that
            // UpdateNetSalePrice and CancelNetSalePrice later match.
            _sqlQueryParser3.Sql(@"   SYSDATE,
                    '1',
                    SYS_GUID()
                    )");
            int result2 = _sqlQueryParser3.Update(dicData, tran);
            // Zero inserted rows raises ConcurrencyException, so callers receive either the new id
            // or an exception.
            if (result2 <= 0)
            {
                throw new ConcurrencyException("新增专营店产品价格设置失败！");
            }
            return newId;
        }


        /// <summary>
        /// 参数存在时加入参数值，否则加入NULL，保持VALUES数量与列数一致
        /// </summary>
        private static void AddValueOrNull(SqlQueryParser parser, IDictionary<string, string> dicData, string key, string text)
        {
            // An empty string counts as missing. For example, IS_PERSENT_INSURE = "" writes NULL
            // instead of binding an empty parameter.
            if (dicData.ContainsKey(key) && !String.IsNullOrEmpty(dicData[key]))
            {
                parser.Sql(key, text);
            }
            else
            {
                parser.Sql(@"   NULL,");
            }
        }

        /// <summary>
        /// 检查T_VE_DB_CAR_SALE_PRICE中是否存在有效记录
        /// </summary>
        /// <param name="tran">数据库连接事务</param>
        /// <param name="dicData">参数</param>
        /// <returns>真,假</returns>
        private bool CheckNetSalePriceSetExists(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Counts enabled price rows for the dealer, configuration and both colours, the same
            // keys the disable in AddNetSalePrice uses. COUNT yields exactly one row, so
            // Rows[0][0] is read directly and any count above zero returns true.
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            sqlQueryParser.Sql(
@"SELECT COUNT(1) /*检查是否存在纪录*/
                FROM T_VE_DB_CAR_SALE_PRICE A
               WHERE 1 = 1
                 AND A.IS_ENABLE='1'");
            sqlQueryParser.Sql("DLR_ID", "     AND A.DLR_ID = @DLR_ID");
            sqlQueryParser.Sql("CAR_CONFIG_ID", "     AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID");
            sqlQueryParser.Sql("CAR_COLOR_ID", "     AND A.CAR_COLOR_ID = @CAR_COLOR_ID");
            sqlQueryParser.Sql("CAR_INCOLOR_ID", "     AND A.CAR_INCOLOR_ID=@CAR_INCOLOR_ID");
            DataTable dt = sqlQueryParser.Query(dicData);
            return int.Parse(dt.Rows[0][0].ToString()) > 0;
        }

    }
}
