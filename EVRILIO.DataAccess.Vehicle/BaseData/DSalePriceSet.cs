/*
 * Lists, marks and maintains a dealer's stock vehicles and on-sale base series, using SQL text
 * assembled through SqlQueryParser and run with the caller's string dictionary as parameters.
 * Every method first requires a non-null transaction, a non-null dictionary and a non-empty
 * DLR_ID. Otherwise it throws DataAccessException. The special-price query and update meet in
 * T_MDM_DLR_CAR_STORE: the update writes IS_SPECITAL_PRICE and SPECITAL_PRICE for one VIN, and the
 * query reads them back per VIN. The base-series methods share T_VE_BU_DLR_BASE_SERIES_CFG: insert
 * adds on-sale rows, clear deletes all rows of a dealer, and the query reports a series as 0 when
 * it has no row.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using EVRILIO.Tools;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// Holds no state besides the path constant, so one instance can serve any number of calls.
    /// </summary>
    public class DSalePriceSet
    {
        private readonly string SQLPATH = @"CYVATRA/整车管理/基础数据/专营店车辆销售价格设置/";

        #region 根据经销商查询经销商车辆销售价格

        /// <summary>
        /// 根据经销商查询经销商车辆销售价格
        /// </summary>
        public DataTable QueryDlrSpecialPriceCar(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //1.数据库连接检查
            if (tran == null) throw new DataAccessException("数据库事务不能为空");

            //2.入口参数检查
            if (dicParam == null) throw new DataAccessException("参数dicParameter不能为空");

            // CAR_CONFIG_ID and DLR_ID are both required, so the mandatory filters below always
            // receive a value.
            if (!dicParam.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                throw new DataAccessException("CAR_CONFIG_ID参数不能为空");
            }

            //专营店ID
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("传入参数DLR_ID为空！");
            }
            //车型配置ID
            if (!dicParam.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                throw new DataAccessException("传入参数CAR_CONFIG_ID为空！");
            }

            // The parser accumulates SQL fragments in call order, so the SELECT, the joins, the
            // WHERE and then the filters must be appended in this sequence.
            SqlQueryParser parser = new SqlQueryParser();

            // Price columns default to 0 through NVL. DISCOUNT is the sale price minus the lowest
            // price: for example 120000 and 115000 give 5000, while a missing lowest price gives
            // 120000. in_stock_days keeps one decimal, so 10.37 days becomes 10.3.
            parser.Sql(
            @"SELECT 
                T.CAR_SALE_PRICE_ID, /*产品网店销售价ID*/
                T2.DLR_ID,   /*专营店ID*/
                T2.CAR_CONFIG_CODE, /*车型配置编码*/
                T2.CAR_SERIES_CODE,   /*车系编码*/
                T2.CAR_SERIES_NAME,  /*车系名称*/
                T2.CAR_SERIES_CNCODE,  /*车系编码名称*/
                T2.BASE_SERIES_CODE, /* 基准车系编码*/
                T2.BASE_SERIES_NAME,   /*基准车系名称*/
                T2.BASE_SERIES_CNCODE,   /*基准车系编码名称*/
                T2.SMALL_CAR_TYPE_CODE,     /* 车型小类编码*/
                T2.SMALL_CAR_TYPE_CN,   /*车型小类中文*/
                T2.CAR_CONFIG_ID,/*车型配置ID*/
                T2.CAR_CONFIG_CODE,/*车型配置编码*/
                T2.CAR_COLOR_ID, /* 车身颜色ID*/
                T2.CAR_COLOR_NAME, /* 车身颜色名称*/
                T2.CAR_COLOR_CODE, /* 车身颜色编码*/
                T2.CAR_COLOR_NAMECODE, /* 车身颜色编码名称*/
                T2.CAR_INCOLOR_ID, /*内饰色ID*/
                T2.CAR_INCOLOR_NAME, /*内饰色名称*/
                T2.CAR_INCOLOR_CODE, /* 内饰色编码*/
                T2.CAR_INCOLOR_NAMECODE, /* 内饰色编码名称*/
                NVL(T.LOWEST_PRICE, 0) AS PUR_PRICE,   /*采购价*/
                NVL(T.POWER_LOWEST_PRICE, 0) AS SALE_PRICE,  /*市场指导价*/
                NVL(T.MEMBER_PRICE, 0) AS MEMBER_PRICE,  /*会员价*/
                NVL(T.NET_SALE_PRICE, 0) AS NET_SALE_PRICE , /* 销售价*/
                NVL(T.LOWEST_PRICE, 0) AS LOWEST_PRICE ,  /*最低销售价*/
                NVL(T.NET_SALE_PRICE, 0) - NVL(T.LOWEST_PRICE, 0) AS DISCOUNT, /* 折让价*/
                NVL(T.INVOICE_LIMIT_PRICE, 0) AS INVOICE_LIMIT_PRICE ,  /*开票限制价*/
                NVL(T.CARNO_PRICE, 0) AS CARNO_PRICE , /*包牌价*/
                NVL(T.ACCE_PERSENT, 0) AS ACCE_PERSENT , /* 精品赠送额*/
                NVL(T.INSURE_PERSENT, 0) AS INSURE_PERSENT ,  /*保险赠送额*/
                NVL(T.IMPUTED_PRICE, 0) AS IMPUTED_PRICE , /*估算成本价*/
                NVL(T.IS_PERSENT_ACCE,0) AS IS_PERSENT_ACCE, /* 是否赠送精品 1 赠送 0 不赠送*/
                NVL(T.IS_PERSENT_INSURE,0) AS IS_PERSENT_INSURE, /* 是否赠送保险 1 赠送 0 不赠送*/
                NVL(STO.IS_SPECITAL_PRICE,0) AS IS_SPECITAL_PRICE, /* 是否特价车 1 赠送 0 不赠送*/
                decode(NVL(STO.IS_SPECITAL_PRICE,0),0,'否','是') IS_SPECITAL_PRICE_CN,
                NVL(STO.SPECITAL_PRICE, 0) AS SPECITAL_PRICE,   /*特价金额*/
                STO.VIN, /*VIN*/
                HOS.CAR_HOUSE_NAME,
                STO.MOVE_STATE,
                f_db_getlookvalue('VE0212',sto.move_state,'') MOVE_STATE_CN,
       sod.in_stock_date,
       trunc(sysdate - sod.in_stock_date, 1) in_stock_days /*已入库天数*/
                FROM V_VE_PRODUCE T2");
            // T pairs each dealer car's VIN with every enabled price row that has the same config,
            // body colour and interior colour. A VIN with two such rows appears twice unless the
            // date filter narrows the result. sod keeps only the newest inbound line per VIN by
            // created_date, and the inner join drops any vehicle whose latest line is not
            // quality_state '0' or belongs to another dealer. The warehouse comes from that line
            // and falls back to the store record's warehouse when the line has none.
            parser.Sql(
@"
  left join (select p.*, c.vin
  from t_ve_db_car_sale_price p join t_mdm_dlr_car c on c.car_config_id=p.car_config_id and c.car_color_id=p.car_color_id 
       and c.car_incolor_id=p.car_incolor_id
  where p.is_enable='1' 
  ) T on t2.car_config_id=t.car_config_id and t2.car_incolor_id=t.car_incolor_id and t2.car_color_id=t.car_color_id 
  inner join (select * from ( 
select row_number() over(partition by sd.vin order by sd.created_date desc) as r, sd.in_stock_date, sd.vin, sd.quality_state, sd.dlr_id, sd.car_stock_house_id
from t_ve_bu_in_store_order_d sd) where r=1) sod on sod.vin=t.vin and sod.quality_state='0' and sod.dlr_id=t2.dlr_id
                LEFT JOIN T_MDM_DLR_CAR_STORE STO ON t.VIN=STO.VIN
                LEFT JOIN T_VE_DB_CAR_STOCK_HOUSE HOS ON HOS.CAR_STOCK_HOUSE_ID=nvl(sod.CAR_STOCK_HOUSE_ID, sto.car_stock_house_id)
                WHERE 1=1 
   AND STO.VIN IS NOT NULL
   and sto.move_state in ('PM910', 'HS001')");
            // DLR_ID and CAR_CONFIG_ID were validated above, so these two filters always have
            // values to bind.
            parser.Sql("DLR_ID", "  AND T2.DLR_ID = @DLR_ID");
            parser.Sql("CAR_CONFIG_ID", "  AND T2.CAR_CONFIG_ID=@CAR_CONFIG_ID");
            // Only the exact value "1" adds the validity window; any other non-empty value is
            // ignored. A null END_DATE is replaced by SYSDATE+1, so a price with no end date stays
            // current once BEGIN_DATE has passed.
            if (dicParam.ContainsKey("ONLY_AVAILABLE_PRICE") && !string.IsNullOrEmpty(dicParam["ONLY_AVAILABLE_PRICE"]))
            {
                if (dicParam["ONLY_AVAILABLE_PRICE"] == "1")
                {
                    parser.Sql("  AND SYSDATE BETWEEN BEGIN_DATE and nvl(END_DATE,SYSDATE+1)");
                }
            }
            // The colour filters are appended only when the caller supplies a non-empty value, so
            // leaving them out returns every colour of the configuration.
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                parser.Sql("CAR_COLOR_ID", "  AND T2.CAR_COLOR_ID=@CAR_COLOR_ID");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
            {
                parser.Sql("CAR_INCOLOR_ID", "  AND T2.CAR_INCOLOR_ID=@CAR_INCOLOR_ID");
            }
            // The caller's dictionary supplies the values for the @ placeholders appended above.
            System.Data.DataTable dt = parser.Query(dicParam);

            return dt;
        }

        #endregion

        #region 特价车设置

        /// <summary>
        /// 特价车设置
        /// </summary>
        public string SaveDlrSpecialPriceCar(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //1.数据库连接检查
            if (tran == null) throw new DataAccessException("数据库事务不能为空");

            //2.入口参数检查
            if (dicParam == null) throw new DataAccessException("参数dicParameter不能为空");

            //专营店ID
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("传入参数DLR_ID为空！");
            }

            //VIN
            if (!dicParam.ContainsKey("VIN") || string.IsNullOrEmpty(dicParam["VIN"]))
            {
                throw new DataAccessException("传入参数VIN为空！");
            }

            // Only the store row with this VIN changes. IS_SPECITAL_PRICE and SPECITAL_PRICE are
            // bound as given, and neither is validated here.
            string sql = @"UPDATE T_MDM_DLR_CAR_STORE SET 
                IS_SPECITAL_PRICE = @IS_SPECITAL_PRICE ,
                SPECITAL_PRICE = @SPECITAL_PRICE
                WHERE  1=1
                AND VIN=@VIN ";

            // Update returns the affected row count. A VIN with no store row gives 0 and raises
            // ConcurrencyException, so the caller's transaction sees a failure instead of a silent
            // no-op.
            int i = SqlQueryParser.Update(sql, dicParam, tran, "IS_SPECITAL_PRICE", "SPECITAL_PRICE", "VIN");
            if (i <= 0)
            {
                throw new ConcurrencyException("更新库存车特价金额失败！");
            }

            // "1" is returned only after at least one row was changed.
            return "1";
        }

        #endregion

        #region 车辆在线限制设置

        /// <summary>
        /// 根据经销商查询基准车系设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryOnSaleBaseSeries(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //1.数据库连接检查
            if (tran == null) throw new DataAccessException("数据库事务不能为空");

            //2.入口参数检查
            if (dicParam == null) throw new DataAccessException("参数dicParameter不能为空");

            //专营店ID
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("传入参数DLR_ID为空！");
            }

            // DISTINCT folds the product rows, which repeat per configuration and colour, into one
            // row per brand and series. Repeated config rows for the same series all carry
            // IS_ON_SALE 1 from the insert, so they also fold into one row.
            SqlQueryParser parser = new SqlQueryParser();

            parser.Sql(
            @"SELECT DISTINCT PRO.CAR_BRAND_CODE,
                                  PRO.CAR_BRAND_CN,
                                  PRO.BASE_SERIES_ID,
                                  PRO.BASE_SERIES_CODE,
                                  PRO.BASE_SERIES_NAME,
                                  PRO.BASE_SERIES_CNCODE,
                                  PRO.CAR_SERIES_ID,
                                  PRO.CAR_SERIES_CODE,
                                  PRO.CAR_SERIES_NAME,
                                  NVL(CFG.IS_ON_SALE,0) AS IS_ON_SALE
                                  FROM V_VE_PRODUCE PRO
                                  LEFT JOIN T_VE_BU_DLR_BASE_SERIES_CFG CFG
                                  ON PRO.BASE_SERIES_ID =  CFG.BASE_SERIES_ID
                                  AND PRO.DLR_ID = CFG.DLR_ID
                                  AND PRO.CAR_BRAND_CODE =   CFG.CAR_BRAND_CODE
                                  WHERE 1=1 
                        ");
            // The dealer filter always applies because DLR_ID was checked above. The brand filter
            // binds CAR_BRAND_CODE.
            parser.Sql("DLR_ID", "          AND PRO.DLR_ID=@DLR_ID");
            parser.Sql("CAR_BRAND_CODE", "          AND PRO.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            // The fragment built from CAR_BRAND_CODE_LIST is appended only when that value is
            // non-empty.
            if (!string.IsNullOrEmpty(dicParam.SafeGet("CAR_BRAND_CODE_LIST")))
            {
                parser.Sql(dicParam.SafeGet("CAR_BRAND_CODE_LIST").GetQueryConditionUseOr("PRO.CAR_BRAND_CODE", 600));
            }
            // ORDER BY comes last because it must follow every WHERE fragment appended before it.
            parser.Sql(@"          ORDER BY PRO.CAR_BRAND_CODE
                        ");

            return parser.Query(dicParam);
        }

        /// <summary>
        /// 根据经销商更新基准车系设置
        /// </summary>
        public string UpdateOnSaleBaseSeries(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //1.数据库连接检查
            if (tran == null) throw new DataAccessException("数据库事务不能为空");

            //2.入口参数检查
            if (dicParam == null) throw new DataAccessException("参数dicParameter不能为空");

            //专营店ID
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("传入参数DLR_ID为空！");
            }

            //车辆在线限制ID
            string dlr_base_series_cfg_id = StringHelper.GetGUID();
            // The new key is written into the caller's dictionary so @DLR_BASE_SERIES_CFG_ID can
            // bind. The caller also sees it afterwards, and each call overwrites it with a fresh
            // GUID.
            dicParam["DLR_BASE_SERIES_CFG_ID"] = dlr_base_series_cfg_id;
            // IS_ON_SALE and IS_ENABLE are fixed at 1, and CREATOR and MODIFIER both take USER_ID.
            // Calling this twice for the same series inserts two rows with different keys.
            string strSql =

                @"INSERT INTO T_VE_BU_DLR_BASE_SERIES_CFG
                                   (
                                    DLR_BASE_SERIES_CFG_ID   ,/*在销基准车系配置ID*/
                                    DLR_ID   ,/*专营店ID*/
                                    BASE_SERIES_ID   ,/*基准车系ID*/
                                    CAR_BRAND_CODE   ,/*车辆品牌编码*/
                                    IS_ON_SALE   ,/*在销状态*/
                                    CREATOR   ,/*创建人*/
                                    CREATED_DATE   ,/*创建时间*/
                                    MODIFIER   ,/*最后更新人员*/
                                    LAST_UPDATED_DATE   ,/*最后更新时间*/
                                    IS_ENABLE   ,/*是否可用*/
                                    UPDATE_CONTROL_ID   /*并发控制字段*/
                                   )
                                   VALUES
                                   (
                                    @DLR_BASE_SERIES_CFG_ID,
                                    @DLR_ID,
                                    @BASE_SERIES_ID,
                                    @CAR_BRAND_CODE,
                                    1,
                                    @USER_ID,
                                    SYSDATE,
                                    @USER_ID,
                                    SYSDATE,
                                    1,
                                      SYS_GUID()
                                   )";
            // The listed names are the dictionary keys bound into the insert. A count of 0 or less
            // throws ConcurrencyException.
            int i = SqlQueryParser.Update(strSql, dicParam, tran, "DLR_BASE_SERIES_CFG_ID", "DLR_ID", "BASE_SERIES_ID", "CAR_BRAND_CODE", "USER_ID");
            if (i <= 0)
            {
                throw new ConcurrencyException("新增在销基准车系失败！");
            }

            return "1";
        }

        /// <summary>
        /// 根据经销商清空基准车系设置
        /// </summary>
        public void ClearOnSaleBaseSeries(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //1.数据库连接检查
            if (tran == null) throw new DataAccessException("数据库事务不能为空");

            //2.入口参数检查
            if (dicParam == null) throw new DataAccessException("参数dicParameter不能为空");

            //专营店ID
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("传入参数DLR_ID为空！");
            }

            // Removes every base-series row of the dealer, whatever its brand or series, so each
            // of that dealer's series then reads as 0 in the query above. The affected count is
            // not checked, so a dealer with no rows completes without error.
            int i = SqlQueryParser.Update(
                @"         DELETE T_VE_BU_DLR_BASE_SERIES_CFG
                        WHERE 1=1
                        AND DLR_ID=@DLR_ID", dicParam, tran, "DLR_ID");
        }

        #endregion
    }

}
