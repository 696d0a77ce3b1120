/*
 * Builds a filtered query for the vehicle in and out report from a parameter dictionary and
 * returns the result table. The two private methods chain the same fragments onto one
 * SqlQueryParser held in a field. Whichever method runs first creates that parser, and later calls
 * from either method reuse the same instance instead of making a new one.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 车辆出入库报表
    /// </summary>
    public class DDlrIOManage
    {
        SqlQueryParser parser = null;

        /// <summary>
        /// 初始化下载
        /// </summary>
        private DataTable InitDlrIOManage(IDictionary<string, string> dicParam)
        {
            if (parser == null) parser = new SqlQueryParser();
            // The date fragment compares against TO_DATE of the value plus one day. For 2015-05-27
            // it keeps rows updated before midnight at the start of 2015-05-28, which covers the
            // whole of 2015-05-27.
            return parser.Sql("SELECT C.CAR_BRAND_CN,/*品牌中文名*/ ")
                    .Sql("常规参数", " AND  A.SUPPLIER_ID=@常规参数 ", DbDataType.NVarChar)
                    .Sql("常规参数", " AND  A.SUPPLIER_ID=@常规参数 ", DbDataType.NVarChar)
                    .Like("模糊匹配参数", " AND  A.CAR_SYMBOL_CODE LIKE @模糊匹配参数 ", PercentSignStyle.Right)
                    .Sql("日期参数", " AND A.LAST_UPDATED_DATE < TO_DATE(@日期参数,'YYYY-MM-DD') + 1 ", DbDataType.NVarChar)
                    .Query(dicParam);
        }

        /// <summary>
        /// 查询经销商出入库明细报表
        /// </summary>
        private DataTable QueryDlrIOManage(IDictionary<string, string> dicParam)
        {
            if (parser == null) parser = new SqlQueryParser();
            return parser.Sql("SELECT C.CAR_BRAND_CN,/*品牌中文名*/ ")
                    .Sql("常规参数", " AND  A.SUPPLIER_ID=@常规参数 ", DbDataType.NVarChar)
                    .Sql("常规参数", " AND  A.SUPPLIER_ID=@常规参数 ", DbDataType.NVarChar)
                    .Like("模糊匹配参数", " AND  A.CAR_SYMBOL_CODE LIKE @模糊匹配参数 ", PercentSignStyle.Right)
                    .Sql("日期参数", " AND A.LAST_UPDATED_DATE < TO_DATE(@日期参数,'YYYY-MM-DD') + 1 ", DbDataType.NVarChar)
                    .Query(dicParam);
        }

    }
}
