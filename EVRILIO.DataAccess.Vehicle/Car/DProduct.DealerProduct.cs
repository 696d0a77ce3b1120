/*
 * Builds and runs read queries over the dealer product view V_VE_PRODUCE, scoped to a dealer
 * through DLR_ID, which each method checks before building any SQL. QueryDlrProduct assembles a
 * filtered and ordered product listing by appending AND conditions to a SqlQueryParser for each
 * parameter key that is present and non-empty, then runs it with the caller's transaction.
 * QueryDlrBaseSeriesCanSale lists the distinct base series of a dealer together with their
 * IS_CAN_SALE flag. CheckProductCanSale counts view rows for one configuration, exterior color and
 * interior color combination and turns that count into "1" or "0".
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using VELTALIX.TEC.Data;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    /// <summary>
    /// DProduct 数据访问层，用于Product类访问数据库
    /// </summary>
    public partial class DProduct
    {
        /// <summary>
        /// 根据传入的参数查询相关信息，并返回符合条件的记录。
        /// </summary>
        /// <param name="tran">DbConnection Transaction Object</param>
        /// <param name="dicParam">根据特定商业规则查询所需要的参数</param>
        /// <returns>
        /// 符合条件的数据集。
        /// </returns>
        public DataTable QueryDlrProduct(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Rejects a missing, empty or whitespace-only DLR_ID before any SQL is built, since
            // the trimmed comparison treats "  " as empty; because of this the DLR_ID condition
            // further down is always reached.
            if (!dicParam.ContainsKey("DLR_ID") || dicParam["DLR_ID"].ToString().Trim() == string.Empty)
            {
                throw new DataAccessException("传入参数DLR_ID为空！");
            }

            // Works on a copy of the caller's dictionary: the copy is what AppendInCondition and
            // the final Query receive, so anything added to it stays out of the caller's
            // dictionary, while the presence checks below keep reading the original.
            IDictionary<string, string> dicQuery = new Dictionary<string, string>(dicParam);
            SqlQueryParser sqlParser = new SqlQueryParser();
            // Every join is a left join, so a product row survives with no match; then DECODE gets
            // NULL and IS_ORDER_CAR_CONFIG_DESC becomes 否, and the CASE falls to ELSE so
            // CAR_CONFIG_ENBALE shows 删除. WHERE 1 = 1 lets each optional filter below begin with
            // AND.
            sqlParser.Sql(@"select 
                DECODE(C.IS_ORDER_CAR_CONFIG,'1','是','否') IS_ORDER_CAR_CONFIG_DESC,
               T.ORG_CAR_CONFIG_ID, /*车型配置网点关系ID*/
               T.CAR_BRAND_CODE,   /* 品牌*/
               T.CAR_BRAND_CN,  /* 品牌中文名称*/
               T.CAR_CONFIG_ID,    /* 车型配置ID*/
               T.CAR_CONFIG_CODE,  /*车型配置编码*/
               T.SUPPLY_STATUS,    /*供应状态*/
               T.POWER_TYPE,   /* 动力类型*/
               F_DB_GETLOOKVALUE('VE0014', T.SUPPLY_STATUS, '') SUPPLY_STATUS_NAME, /*供应状态名*/
               F_DB_GETLOOKVALUE('VE0283', T.POWER_TYPE, '') POWER_TYPE_NAME, /*动力类型名*/
               T.CAR_COLOR_ID,  /* 颜色ID*/
               T.CAR_COLOR_CODE, /* 颜色编码*/
               T.CAR_COLOR_NAME,  /*颜色名称*/
               T.CAR_COLOR_NAMECODE,/* 车身颜色名称&编码*/
               T.CAR_INCOLOR_ID,  /*内饰色ID*/
               T.CAR_INCOLOR_CODE,  /*内饰色编码*/
               T.CAR_INCOLOR_NAME,  /*内饰色名称*/
               T.CAR_INCOLOR_NAMECODE, /*内饰色名称&编码*/
               T.DLR_ID,   /*专营店ID*/
               T.NET_SALE_PRICE,  /*销售价*/
               T.IMPUTED_PRICE, /* 估算成本价*/
               T.SMALL_CAR_TYPE_CODE, /* 车型小类编码*/
               T.SMALL_CAR_TYPE_CN,   /*车型小类中文名称*/
               F.CAR_CONFIG_CN,       /*车型配置中文名*/
               T.BASE_SERIES_CODE,  /* 基准车系编码*/
               T.BASE_SERIES_CNCODE, /* 基准车系名称*/
               T.CAR_SERIES_CODE,    /* 车系编码*/
               T.CAR_SERIES_CNCODE /* 车系名称*/,
               T.CAR_SERIES_ID,
               T.BASE_SERIES_ID,
               T.SPEED_TYPE_CN,/*变速箱类型中文*/
               T.ADAPT_CLIMATE_CN,/*适用气候*/
               CASE F.IS_ENABLE 
                 WHEN '0' THEN '停用'
                 WHEN '1' THEN '启用'
                 ELSE '删除' END CAR_CONFIG_ENBALE/*车型配置使用状态：0、停用，1、启用，2、删除 */
                FROM V_VE_PRODUCE T
                 LEFT JOIN T_VE_DB_ORDER_CAR_CONFIG C
                 ON T.CAR_CONFIG_ID=C.CAR_CONFIG_ID
	             AND T.CAR_COLOR_ID=C.Car_Color_Id
	             AND T.CAR_INCOLOR_ID=C.Car_Incolor_Id
		         AND T.CAR_BRAND_CODE=C.Car_Brand_Code
                 LEFT JOIN T_MDM_VE_CAR_CONFIG F
                 ON T.CAR_CONFIG_ID=F.CAR_CONFIG_ID
                 LEFT JOIN T_MDM_CAR_TYPE_COLOR TC
                 ON T.CAR_CONFIG_ID=TC.CAR_CONFIG_ID
                 AND T.CAR_COLOR_ID=TC.Car_Color_Id
	             AND T.CAR_INCOLOR_ID=TC.Car_Incolor_Id
                WHERE 1 = 1
                ");

            //表示库存的外观颜色只能是有效的外观颜色
            if (dicParam.ContainsKey("COLOR_SUPPLY_STATUS") && dicParam["COLOR_SUPPLY_STATUS"].ToString() !="")
            {
                // Any non-empty COLOR_SUPPLY_STATUS switches this on; its value is never read. NVL
                // maps a missing type-color row, NULL from the left join, to 'SP', so such a
                // product passes, while one whose TC.SUPPLY_STATUS is, for example, 'XX' is
                // dropped.
                sqlParser.Sql(@" AND NVL(TC.SUPPLY_STATUS,'SP') IN ('SP','TP')");
            }

            //获取品牌编码
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                // Each scalar filter is added only when its key exists with a non-empty value, and
                // the key name is passed alongside a fragment whose @ placeholder carries the same
                // name.
                sqlParser.Sql("CAR_BRAND_CODE", "  AND T.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            }

            //获取品牌编码列表
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                // List keys go to AppendInCondition with the copied dictionary, the key and the
                // target column; the scalar and list forms of a column are tested independently,
                // so when a caller supplies both, both branches run.
                AppendInCondition(sqlParser, dicQuery, "CAR_BRAND_CODE_LIST", "T.CAR_BRAND_CODE");
            }

            //获取车系ID
            if (dicParam.ContainsKey("CAR_SERIES_ID") && !string.IsNullOrEmpty(dicParam["CAR_SERIES_ID"]))
            {
                sqlParser.Sql("CAR_SERIES_ID", "  AND T.CAR_SERIES_ID=@CAR_SERIES_ID");
            }

            //获取车系ID列表
            if (dicParam.ContainsKey("CAR_SERIES_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_SERIES_ID_LIST"]))
            {
                AppendInCondition(sqlParser, dicQuery, "CAR_SERIES_ID_LIST", "T.CAR_SERIES_ID");
            }


            //获取基准车系ID
            if (dicParam.ContainsKey("BASE_SERIES_ID") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_ID"]))
            {
                sqlParser.Sql("BASE_SERIES_ID", "  AND T.BASE_SERIES_ID=@BASE_SERIES_ID");
            }

            //获取车基准车系ID列表
            if (dicParam.ContainsKey("BASE_SERIES_ID_LIST") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_ID_LIST"]))
            {
                AppendInCondition(sqlParser, dicQuery, "BASE_SERIES_ID_LIST", "T.BASE_SERIES_ID");
            }

            //获取标准车系ID
            if (dicParam.ContainsKey("STD_CAR_ID") && !string.IsNullOrEmpty(dicParam["STD_CAR_ID"]))
            {
                sqlParser.Sql("STD_CAR_ID", "  AND T.STD_CAR_ID=@STD_CAR_ID");
            }
            //获取标准车系ID列表
            if (dicParam.ContainsKey("STD_CAR_ID_LIST") && !string.IsNullOrEmpty(dicParam["STD_CAR_ID_LIST"]))
            {
                AppendInCondition(sqlParser, dicQuery, "STD_CAR_ID_LIST", "T.STD_CAR_ID");
            }

            //获取车型大类ID
            if (dicParam.ContainsKey("LARGE_CAR_TYPE_ID") && !string.IsNullOrEmpty(dicParam["LARGE_CAR_TYPE_ID"]))
            {
                sqlParser.Sql("LARGE_CAR_TYPE_ID", "  AND T.LARGE_CAR_TYPE_ID=@LARGE_CAR_TYPE_ID");
            }

            //获取车型大类ID列表
            if (dicParam.ContainsKey("LARGE_CAR_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicParam["LARGE_CAR_TYPE_ID_LIST"]))
            {
                AppendInCondition(sqlParser, dicQuery, "LARGE_CAR_TYPE_ID_LIST", "T.LARGE_CAR_TYPE_ID");
            }

            //获取车型小类ID
            if (dicParam.ContainsKey("SMALL_CAR_TYPE_ID") && !string.IsNullOrEmpty(dicParam["SMALL_CAR_TYPE_ID"]))
            {
                sqlParser.Sql("SMALL_CAR_TYPE_ID", "  AND T.SMALL_CAR_TYPE_ID=@SMALL_CAR_TYPE_ID");
            }

            //获取车型小类ID列表
            if (dicParam.ContainsKey("SMALL_CAR_TYPE_ID_LIST") && !string.IsNullOrEmpty(dicParam["SMALL_CAR_TYPE_ID_LIST"]))
            {
                AppendInCondition(sqlParser, dicQuery, "SMALL_CAR_TYPE_ID_LIST", "T.SMALL_CAR_TYPE_ID");
            }


            //获取车型小类编码
            if (dicParam.ContainsKey("SMALL_CAR_TYPE_CODE") && !string.IsNullOrEmpty(dicParam["SMALL_CAR_TYPE_CODE"]))
            {
                // The small car type code is the only filter here built with the parser's Like
                // call and a LIKE operator instead of an equality test.
                sqlParser.Like("SMALL_CAR_TYPE_CODE", "  AND T.SMALL_CAR_TYPE_CODE LIKE @SMALL_CAR_TYPE_CODE");
            }

            //获取专营店ID
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                // Always reached because of the check at the top; DLR_ID_LIST, when also given, is
                // added on top of this dealer condition rather than replacing it.
                sqlParser.Sql("DLR_ID", "  AND T.DLR_ID = @DLR_ID");
            }
            //获取专营店ID----列表  
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                AppendInCondition(sqlParser, dicQuery, "DLR_ID_LIST", "T.DLR_ID");
            }

            //获取车型配置编码
            if (dicParam.ContainsKey("CAR_CONFIG_CODE") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_CODE"]))
            {
                sqlParser.Sql("CAR_CONFIG_CODE", "  AND T.CAR_CONFIG_CODE = @CAR_CONFIG_CODE");
            }

            //获取车型配置ID
            if (!dicParam.SafeGet("CAR_CONFIG_ID").IsNullOrEmpty())
            {
                sqlParser.Sql("CAR_CONFIG_ID", " AND T.CAR_CONFIG_ID=@CAR_CONFIG_ID");
            }
            

            //获取车型配置ID——列表
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
            {
                AppendInCondition(sqlParser, dicQuery, "CAR_CONFIG_ID_LIST", "T.CAR_CONFIG_ID");
            }

            //获取颜色ID
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                sqlParser.Sql("CAR_COLOR_ID", "  AND T.CAR_COLOR_ID = @CAR_COLOR_ID");
            }

            //获取颜色ID----列表
            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID_LIST"]))
            {
                AppendInCondition(sqlParser, dicQuery, "CAR_COLOR_ID_LIST", "T.CAR_COLOR_ID");
            }

            //获取内饰颜色ID
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
            {
                sqlParser.Sql("CAR_INCOLOR_ID", "  AND T.car_incolor_id = @CAR_INCOLOR_ID");
            }
            //获取内饰颜色ID------------------列表
            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID_LIST"]))
            {
                AppendInCondition(sqlParser, dicQuery, "CAR_INCOLOR_ID_LIST", "T.CAR_INCOLOR_ID");
            }

            //获取是否有效状态
            if (dicParam.ContainsKey("IS_ENABLE") && !string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                // Filters the view's own T.IS_ENABLE column, not the master configuration flag
                // F.IS_ENABLE that feeds CAR_CONFIG_ENBALE.
                sqlParser.Sql("IS_ENABLE", "  AND T.IS_ENABLE = @IS_ENABLE");
            }

            //获取供应状态
            if (dicParam.ContainsKey("SUPPLY_STATUS") && !string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"]))
            {
                sqlParser.Sql("SUPPLY_STATUS", " AND  T.SUPPLY_STATUS = @SUPPLY_STATUS");
            }

            //取供应状态列表
            if (!string.IsNullOrEmpty(dicParam.SafeGet("SUPPLY_STATUS_LIST")))
            {
                AppendInCondition(sqlParser, dicQuery, "SUPPLY_STATUS_LIST", "T.SUPPLY_STATUS");
            }

            
            // Any non-empty ORDER_CAR_CONFIG value drops combinations of configuration, exterior
            // and interior color that have an order-config row with IS_ORDER_CAR_CONFIG and
            // IS_ENABLE both '1'; a matching row with IS_ENABLE '0' does not drop the product.
            if (dicParam.ContainsKey("ORDER_CAR_CONFIG") && !string.IsNullOrEmpty(dicParam["ORDER_CAR_CONFIG"]))
            {
                sqlParser.Sql("  AND NOT EXISTS ( SELECT 1 FROM T_VE_DB_ORDER_CAR_CONFIG CC  WHERE T.CAR_CONFIG_ID = CC.CAR_CONFIG_ID AND T.CAR_COLOR_ID = CC.CAR_COLOR_ID AND T.CAR_INCOLOR_ID = CC.CAR_INCOLOR_ID AND CC.IS_ORDER_CAR_CONFIG = '1' AND CC.IS_ENABLE = '1')");
            }
                // Has to stay after every condition, since an AND appended after ORDER BY would
                // make the statement invalid.
                sqlParser.Sql(@" order by T.CAR_BRAND_CN,
              T.CAR_SERIES_CNCODE,
              T.BASE_SERIES_CNCODE,
              T.SMALL_CAR_TYPE_CODE,
              T.CAR_CONFIG_CODE,
              T.CAR_COLOR_NAMECODE,
              T.CAR_INCOLOR_NAMECODE");
            // Runs with the copied dictionary, so whatever AppendInCondition put into it reaches
            // the query.
            DataTable dt = sqlParser.Query(dicQuery, tran);
            // Only a null result raises 车辆产品信息不存在; a table with zero rows is returned as is, so
            // callers must check Rows.Count to detect that no product matched.
            if (dt != null)
            {
                return dt;
            }
            else
            {
                throw new DataAccessException("车辆产品信息不存在！");
            }
        }

        /// <summary>
        /// 查询专营店基准车系的在销信息
        /// </summary>
        /// <param name="tran">DbConnection Transaction Object</param>
        /// <param name="dicParam">根据特定商业规则查询所需要的参数</param>
        /// <returns>
        /// 符合条件的数据集。
        /// </returns>
        public DataTable QueryDlrBaseSeriesCanSale(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Unlike QueryDlrProduct, this check does not trim, so a whitespace-only DLR_ID passes
            // and reaches the query.
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("传入参数DLR_ID为空！");
            }

            SqlQueryParser sqlParser = new SqlQueryParser();
            // DISTINCT collapses the view's per-configuration and per-color rows into one row per
            // combination of base series name, code and IS_CAN_SALE; a base series whose rows
            // carry two different IS_CAN_SALE values therefore appears twice.
            sqlParser.Sql("DLR_ID", @"SELECT  T.BASE_SERIES_NAME, T.BASE_SERIES_CODE, T.IS_CAN_SALE
                FROM (SELECT DISTINCT A.BASE_SERIES_NAME, BASE_SERIES_CODE, IS_CAN_SALE
                FROM V_VE_PRODUCE A
                WHERE A.DLR_ID=@DLR_ID
                ORDER BY BASE_SERIES_CODE) T");

            // Passes the caller's dictionary directly because nothing here adds entries; keys
            // other than DLR_ID are not referenced by this SQL.
            DataTable dt = sqlParser.Query(dicParam, tran);
            if (dt != null)
            {
                return dt;
            }
            else
            {
                throw new DataAccessException("专营店基准车系的在销信息不存在！");
            }
        }


        /// <summary>
        /// 检查选择的产品(车型配置、外观颜色、内饰颜色)是否是专营店的在销产品
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string CheckProductCanSale(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // All four keys are required and checked in this order, so the exception names the
            // first one missing; together they pin the count to a single dealer, configuration,
            // exterior and interior combination.
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("传入参数DLR_ID为空！");
            }
            if (!dicParam.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                throw new DataAccessException("传入参数CAR_CONFIG_ID为空！");
            }
            if (!dicParam.ContainsKey("CAR_COLOR_ID") || string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                throw new DataAccessException("传入参数CAR_COLOR_ID为空！");
            }
            if (!dicParam.ContainsKey("CAR_INCOLOR_ID") || string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
            {
                throw new DataAccessException("传入参数CAR_INCOLOR_ID为空！");
            }
            SqlQueryParser sqlParser = new SqlQueryParser();
            // COUNT(1) without GROUP BY returns exactly one row even when nothing matches, which
            // is what lets Rows[0] be read below without a row-count check.
            sqlParser.Sql(@"SELECT COUNT(1)
                FROM V_VE_PRODUCE A
                WHERE 1 = 1");
            // These four conditions are appended without presence tests because the checks above
            // already guarantee each key has a value.
            sqlParser.Sql("CAR_CONFIG_ID", "  AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID");
            sqlParser.Sql("DLR_ID", "  AND A.DLR_ID = @DLR_ID");
            sqlParser.Sql("CAR_COLOR_ID", "  AND A.CAR_COLOR_ID = @CAR_COLOR_ID");
            sqlParser.Sql("CAR_INCOLOR_ID", "  AND A.CAR_INCOLOR_ID = @CAR_INCOLOR_ID");
            DataTable dt = sqlParser.Query(dicParam, tran);
            if (dt != null)
            {
                // Reads the count as text and parses it; a count of 3 yields "1" and a count of 0
                // yields "0", so the answer is a string flag rather than a bool.
                if (int.Parse(dt.Rows[0][0].ToString()) > 0)
                {
                    return "1";
                }
                else
                {
                    return "0";
                }
            }
            else
            {
                // A null table also yields "0" instead of throwing as the two query methods do, so
                // to the caller a null result looks the same as a zero count.
                return "0";
            }
        }
    }
}
