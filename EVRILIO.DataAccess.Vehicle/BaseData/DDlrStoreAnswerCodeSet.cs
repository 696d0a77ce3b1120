/*
 * Reads and maintains the answer codes of dealer vehicle warehouses. One query lists warehouses
 * joined with their dealer organisation and the dealer's own answer code. An update writes a
 * warehouse's answer code and default move-in flag, guarded by its concurrency ID. Two count
 * queries support validation: one finds a duplicate warehouse answer code, and one finds a dealer
 * whose own code is missing or not four characters long. Each method builds its SQL through
 * SqlQueryParser and the methods share no state, so they can be called in any order; only the
 * update runs inside the caller's transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRILIO.Tools;
using System.Data.Common;
using System.Data;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// DLR专营店仓库answer码一览表设置
    /// </summary>
     public class DDlrStoreAnswerCodeSet
     {
        /// <summary>
        /// 查询  专营店仓库answer码一览表设置
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
         public IDictionary<string,object> QueryDlrStockHouseAndAnswerCode(IDictionary<string,string> dicParam)
        {
            // Rows come only from enabled dealer view rows and enabled dealer master rows. Oracle
            // assigns rownum before the ORDER BY appended further down is applied.
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"SELECT    rownum,      
                                     B.AREA_ID,
                                      B.CAR_BRAND_CODE,
                                      B.CAR_BRAND_CN, /*品牌*/
                                       B.AREA_NAME,/*地区*/
                                      B.BIG_AREA_NAME, /*大区*/
                                       B.SMALL_AREA_ID,
                                       B.SMALL_AREA_NAME,/*小区*/
                                       B.PROVINCE_NAME, /* 省份*/
                                       B.CITY_NAME, /*城市*/
                                       B.DLR_SHORT_NAME, /* 专营店简称*/
                                        A.CAR_STOCK_HOUSE_ID,  /*整车仓库ID*/
                                        A.CAR_HOUSE_CODE,  /*车辆仓库编码*/
                                        A.CAR_HOUSE_NAME,  /*车辆仓库名称*/
                                        A.CAR_HOUSE_ADDR,  /*仓库地址描述*/
                                        A.CAR_HOUSE_TEL,  /*仓库电话*/
                                        A.CAR_HOUSE_FAX,  /*仓库传真*/
                                        A.CAR_HOUSE_MANAGER,  /*仓库管理者*/
                                        A.ANSWER_CODE,  /*ANSWER仓库编码*/
                                        A.COMPANY_CODE,  /*二级网店编码或者协议单位编码*/
                                        A.CAR_HOUSE_TYPE,  /*仓库类型  201601 本店仓库；（二网的仓库也是他自己的“本店仓库”）2 协议单位仓库（包括调拨网点仓库）；3 主机厂仓库；*/
                                        A.REMARK,  /*备注*/
                                        A.CAR_STORE_USE,  /*仓库用途*/
                                        A.CAR_STORE_CLASS,  /*仓库类别*/
                                        A.DLR_ID,  /*专营店ID*/
                                        A.IS_DEFAULT_ADDR,  /*是否默认搬入地*/
                                        A.IS_ENABLE,  /*是否可用*/
                                        DECODE( A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME,  /*是否可用*/
                                        A.UPDATE_CONTROL_ID,  /*并发控制字段*/
                                        A.CITY_ID,  /*城市ID*/
                                        C.DLR_ANSWER_CODE
                                  FROM  T_VE_DB_CAR_STOCK_HOUSE A INNER JOIN V_CYVATRA_DLR_ORG_VE B ON A.DLR_ID=B.DLR_ID   /*整车仓库*/
                                  INNER JOIN T_MDM_ORG_DLR C ON B.DLR_ID=C.DLR_ID
                                  WHERE 1=1 AND B.IS_ENABLE='1' AND C.IS_ENABLE='1' 
                        ");
             // Drops any dealer that also has an enabled master row with comp_type 'P' and
             // org_type '1' or '3'.
             sqlParser.Sql(@"AND NOT EXISTS(select 1 from t_mdm_org_dlr d where d.comp_type='P' AND D.IS_ENABLE='1' AND D.DLR_ID=B.DLR_ID   and    d.org_type  in ('1','3'))");
            // A comma-separated brand list becomes a quoted IN list with single quotes doubled, so
            // "A,B" appends IN ( 'A','B'). A missing, null or empty value adds no brand condition
            // at all.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"] != null && dicParam["CAR_BRAND_CODE"].ToString() != "")
            {
                string[] carBrands = dicParam["CAR_BRAND_CODE"].Split(',');
                sqlParser.Sql(" AND B.CAR_BRAND_CODE IN ( ");
                for (int i = 0; i < carBrands.Length; i++)
                { if (i < carBrands.Length - 1) sqlParser.Sql("'" + carBrands[i].ToString().Replace("'", "''") + "',"); else sqlParser.Sql("'" + carBrands[i].ToString().Replace("'", "''") + "')"); }
            }
            // The keyed overload takes the IS_ENABLE value from dicParam and binds it as a VARCHAR
            // parameter.
            sqlParser.Sql("IS_ENABLE", @"                AND A.IS_ENABLE=@IS_ENABLE", DbDataType.VARCHAR); 
            if (dicParam.ContainsKey("DLR_ID_LIST") && dicParam["DLR_ID_LIST"] != null && dicParam["DLR_ID_LIST"].ToString() != "")
            {
            // The dealer ID list, the column A.DLR_ID and the number 600 are handed to
            // StringHelper.GetQueryConditionUseOr, and its returned text is appended as is.
            sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "A.DLR_ID", 600));
            }
            sqlParser.Sql(@"          ORDER BY 
           B.CAR_BRAND_CODE,
                                      B.CAR_BRAND_CN, /*品牌*/
                                       B.AREA_NAME,/*地区*/
                                      B.BIG_AREA_NAME, /*大区*/
                                       B.SMALL_AREA_ID,
                                       B.SMALL_AREA_NAME,/*小区*/
                                       B.PROVINCE_NAME, /* 省份*/
                                       B.CITY_NAME, /*城市*/
                                       B.DLR_SHORT_NAME 
                        ");
            // The whole dictionary goes to QueryPage, which runs the built SQL and returns the
            // result as a dictionary.
            return sqlParser.QueryPage(dicParam);
        }

         /// <summary>
         /// 更新  专营店仓库answer码一览表设置
         /// </summary>
         /// <param name="tran"></param>
         /// <param name="dicParam"></param>
         public void UpdateDlrStoreAnswerCodeSet(DbTransaction tran, IDictionary<string, string> dicParam)
         {
             // UPDATE_CONTROL_ID in the WHERE clause acts as an optimistic lock. If another save
             // has changed that row's ID, or the warehouse ID does not exist, no row matches.
             int i = SqlQueryParser.Update(@"UPDATE T_VE_DB_CAR_STOCK_HOUSE A
                 SET A.IS_DEFAULT_ADDR = @IS_DEFAULT_ADDR, /* 是否默认搬入地*/
                     A.ANSWER_CODE=@ANSWER_CODE /* ANSWER仓库编码*/,
                     A.LAST_UPDATED_DATE=SYSDATE,
                     A.MODIFIER=@USER_ID
               WHERE 1 = 1
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /* 并发控制ID*/
                 AND A.CAR_STOCK_HOUSE_ID = @CAR_STOCK_HOUSE_ID  /*整车仓库ID*/", dicParam, tran, "IS_DEFAULT_ADDR", "ANSWER_CODE", "USER_ID", "UPDATE_CONTROL_ID", "CAR_STOCK_HOUSE_ID");
             // Zero affected rows, from a stale concurrency ID or an unknown warehouse, raises
             // DataAccessException inside the caller's transaction.
             if (i <= 0)
             {
                 throw new EVRILIO.Tools.DataAccessException("更新专营店搬入地信息失败");
             }
         }
         /// <summary>
         /// 是否为数字或字母
         /// </summary>
         /// <param name="str"></param>
         /// <returns></returns>
         private bool IsNumberAlph(string str)
         {

             bool result = true;   //指结果,首先让其为真,如果下面的检测证明   
             //不满足,则让其变成false   

             char[] bt = str.ToCharArray();  //把传过来的字符串转为字符   
             // Scans characters until the first one outside codes 48–57 or 65–122. For example,
             // "A1" passes, while "A-1" fails at '-' (45). An empty string skips the loop and
             // yields true, and a null argument throws at ToCharArray.
             for (int i = 0; i < bt.Length; i++)  //遍历这个字符   
             {
                 if ((bt[i] >= 48 && bt[i] <= 57) || (bt[i] >= 65 && bt[i] <= 122))  //检测这个字符,如果不在指定范围   
                     continue;

                 else
                 {
                     result = false;

                     break;
                 }
             }

             return result; //返回结果   

         }

         /// <summary>
         /// Counts warehouses, other than the one given by CAR_STOCK_HOUSE_ID, that already hold
         /// the given ANSWER_CODE. The returned table has a single count cell, and a value above
         /// zero means the code is in use elsewhere.
         /// </summary>
         public DataTable QueryAnswerCodeExist(IDictionary<string, string> dicParam)
         {
             SqlQueryParser sqlParser = new SqlQueryParser();
             sqlParser.Sql(@"SELECT COUNT(1)
                          FROM T_VE_DB_CAR_STOCK_HOUSE A
                         WHERE 1 = 1
                        ");
             sqlParser.Sql("CAR_STOCK_HOUSE_ID", @"   AND A.CAR_STOCK_HOUSE_ID <> @CAR_STOCK_HOUSE_ID", DbDataType.VARCHAR);

             sqlParser.Sql("ANSWER_CODE", @"   AND A.ANSWER_CODE = @ANSWER_CODE", DbDataType.VARCHAR);

             return sqlParser.Query(dicParam);
         }
         /// <summary>
         /// 查询该经销店是否有四位answer码
         /// </summary>
         /// <param name="dicParam"></param>
         /// <returns></returns>
         public bool QueryDlrAnswerCodeIsExist(IDictionary<string, string> dicParam)
         {
             SqlQueryParser sqlParser = new SqlQueryParser();
             sqlParser.Sql(@" SELECT COUNT(1)
                           FROM T_MDM_ORG_DLR A
                        ");
             sqlParser.Sql("DLR_ID", @"  WHERE A.DLR_ID = @DLR_ID", DbDataType.VARCHAR);

             // Only enabled rows whose DLR_ANSWER_CODE is null or not exactly four characters are
             // counted, so a true result means the dealer lacks a valid four-character code.
             sqlParser.Sql(@"    AND A.IS_ENABLE = '1'
                            AND (A.DLR_ANSWER_CODE IS NULL OR LENGTH(A.DLR_ANSWER_CODE) <> 4)
                        ");
             DataTable dtReturnTable = sqlParser.Query(dicParam);
             // COUNT always yields one row, so Rows[0][0] exists. A dealer with code 'AB1' counts
             // 1 and returns true; one with 'AB12' counts 0 and returns false.
             if (int.Parse(dtReturnTable.Rows[0][0].ToString()) > 0)
             {
                 return true;
             }
             else
             {
                 return false;
             }
         }


     }
}
