/*
 * Lookup queries that check big-customer sale order data against master data, plus a concurrency
 * check on a sale order detail row. Most methods start from a fixed SELECT with enable conditions,
 * hand keyed filter fragments to SqlQueryParser, and query with the given dictionary. Some run
 * inside the caller's transaction and some without one. checkCustomerInDLR builds its own
 * parameter dictionary and goes through DBVairable instead. UpdateBigOrders locks a detail row
 * with a no-op update before comparing its UPDATE_CONTROL_ID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DBigCustOrder
    {
        /// <summary>
        /// 查询大客户
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable ExistBigCust(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlQueryParser = new SqlQueryParser();

            // CI is the enabled VIP customer. Relation '01' (CR) joins it to its vehicle-user
            // customer CIF, and CIN supplies the intent record and brand; these are inner joins,
            // so a VIP lacking either yields no row. Relation '02' (CRR) outer-joins a contact
            // CIR, and the addresses, company and telephone tables are outer-joined too. Each
            // outer-joined table can match several rows, so one customer may come back more than
            // once.
            sqlQueryParser.Sql(@"SELECT CB.CAR_BRAND_CN, /*品牌名称*/
                               CI.CUST_NAME, /*大客户*/
                               CIN.INTENT_CUST_NO, /*意向客户编码*/
                               CIN.VIP_TYPE_CODE,
                               CB.CAR_BRAND_CODE,
                               CIF.DLR_CUST_NO DLR_CUST_NO_USE, /*用车客户编码*/
                               CIR.DLR_CUST_NO DLR_CUST_NO_RE, /*联系客户编码*/
                               F_DB_GETLOOKVALUE('VE0013', CIN.VIP_TYPE_CODE, '') VIP_TYPE_CODE_NAME, /*大客户类型*/
                               CIF.CUST_NAME CUST_NAME_USE, /*用车人姓名*/
                               CIF.PHONE, /*用车人联系电话*/
                               CA.ADDR_PROVINCE ADDR_PROVINCE_USE,
                               CA.ADDR_CITY ADDR_CITY_USE,
                               CA.ADDR_COUNTY ADDR_COUNTY_USE,
                               CA.ADDR_STREET ADDR_STREET_USE,
                               CA.ADDR ADDR_USE /*用车人地址*/,
                               CC.PRINCIPAL_NAME, /*负责人*/
                               CC.PRINCIPAL_PHONE, /*负责人电话*/
                               CC.PRINCIPAL_DEPT, /*负责人部门*/
                               -- CT.*,
                               CA1.ADDR_PROVINCE,
                               CA1.ADDR_CITY,
                               CA1.ADDR_COUNTY,
                               CA1.ADDR_STREET,
                               CA1.ADDR, /*客户地址*/
                               CIR.CUST_NAME CUST_NAME_RE, /*联系人姓名*/
                               CIR.PHONE PHONE_RE, /*联系人电话*/
                               CI.DLR_CUST_NO
                          FROM T_MDM_DLR_CUST_INFO CI, /*大客户*/
                               T_MDM_DLR_CUST_RELATION CR,
                               T_MDM_DLR_CUST_INFO CIF, /*用车人*/
                               (SELECT *
                                  FROM T_MDM_DLR_CUST_RELATION CRR
                                 WHERE CRR.RELATION_TYPE_CODE = '02') CRR,
                               T_MDM_DLR_CUST_INFO CIR, /*联系人*/
                               T_MDM_DLR_CUST_INTENT CIN,
                               T_MDM_CAR_BRAND CB,
                               T_MDM_DLR_CUST_ADDR CA,
                               T_MDM_DLR_CUST_ADDR CA1,
                               T_MDM_DLR_CUST_COMP CC,
                               T_MDM_DLR_CUST_TEL CT
                         WHERE CI.IS_VIP = '1'
                           AND CI.DLR_CUST_NO = CR.RELATION_NO
                           AND CR.RELATION_TYPE_CODE = '01'
                           AND CI.DLR_CUST_NO = CC.DLR_CUST_NO(+)
                           AND CI.DLR_CUST_NO = CT.DLR_CUST_NO(+)
                           AND CI.DLR_CUST_NO = CRR.RELATION_NO(+)
                           AND CRR.DLR_CUST_NO = CIR.DLR_CUST_NO(+)
                           AND CR.DLR_CUST_NO = CIF.DLR_CUST_NO
                           AND CI.DLR_CUST_NO = CIN.DLR_CUST_NO
                           AND CIF.DLR_CUST_NO = CA.DLR_CUST_NO(+)
                           AND CI.DLR_CUST_NO = CA1.DLR_CUST_NO(+)
                           AND CIN.CAR_BRAND_CODE = CB.CAR_BRAND_CODE
                           AND CI.IS_ENABLE='1'
                        ");
            //品牌代码
            sqlQueryParser.Sql("CAR_BRAND_CODE", "   AND CIN.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.Other);
            //用车人电话
            sqlQueryParser.Sql("PHONE", "   AND CIF.PHONE = @PHONE", DbDataType.Other);
            //经销商
            sqlQueryParser.Sql("DLR_ID", "   AND CI.Dlr_Id = @DLR_ID", DbDataType.Other);
            //大客户名称
            sqlQueryParser.Sql("CUST_NAME", "   AND CI.CUST_NAME = @CUST_NAME", DbDataType.Other);
            //大客户类型
            sqlQueryParser.Sql("VIP_TYPE_CODE", "   AND CIN.VIP_TYPE_CODE=@VIP_TYPE_CODE", DbDataType.Other);
            // The phone filter above compares against the vehicle user's phone (CIF). The brand
            // and VIP type filters use the intent record CIN, not the VIP customer's own row.
            return sqlQueryParser.Query(dicParam, tran);
        }


        /// <summary>
        /// Reads province and city ids and names from enabled dealer-org rows of tree type '1'. It
        /// filters by province and city names only and runs without a transaction.
        /// </summary>
        public DataTable ExistProvinceAndCityAndCommunity(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            sqlQueryParser.Sql(@" 
 SELECT DOI.PROVINCE_ID, DOI.PROVINCE_NAME, DOI.CITY_ID, DOI.CITY_NAME
   FROM V_CYVATRA_DLR_ORG_INFO DOI
  WHERE DOI.TREE_TYPE = '1'
    and doi.IS_ENABLE = '1'
                        ");
            //省名称
            sqlQueryParser.Sql("PROVINCE_NAME", "   AND DOI.PROVINCE_NAME = @PROVINCE_NAME", DbDataType.Other);
            //市名称
            sqlQueryParser.Sql("CITY_NAME", "   AND DOI.CITY_NAME = @CITY_NAME", DbDataType.Other);
            return sqlQueryParser.Query(dicParam);
        }

        /// <summary>
        /// Configuration, exterior colour and interior colour must all be enabled. A code
        /// combination that exists but has any part disabled returns an empty table.
        /// </summary>
        public DataTable ExistCarConfigCodeANDColorAndInColor(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            sqlQueryParser.Sql(@"SELECT *
                          FROM V_VE_BASE_CARTYPECONFIGCOLOR G
                         WHERE G.IS_ENABLE = '1'
                           AND G.COLOR_IS_ENABLE = '1'
                           AND G.INCOLOR_IS_ENABLE = '1'
                        ");
            //车型配置代码
            sqlQueryParser.Sql("CAR_CONFIG_CODE", "   AND G.CAR_CONFIG_CODE = @CAR_CONFIG_CODE", DbDataType.Other);
            //内饰颜色代码
            sqlQueryParser.Sql("CAR_INCOLOR_CODE", "   AND G.CAR_INCOLOR_CODE = @CAR_INCOLOR_CODE", DbDataType.Other);
            //外饰颜色代码
            sqlQueryParser.Sql("CAR_COLOR_CODE", "   AND G.CAR_COLOR_CODE = @CAR_COLOR_CODE", DbDataType.Other);
            return sqlQueryParser.Query(dicParam);
        }

        /// <summary>
        /// 查询省市
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryProvinceAndCitByDlear(IDictionary<string, string> dicParam)
        {
            // The DLR_NAME value is compared with DLR_SHORT_NAME, so the caller must pass the
            // short name. The columns are the same as ExistProvinceAndCityAndCommunity.
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            sqlQueryParser.Sql(@" SELECT DOI.PROVINCE_ID, DOI.PROVINCE_NAME, DOI.CITY_ID, DOI.CITY_NAME
                           FROM V_CYVATRA_DLR_ORG_INFO DOI
                          WHERE DOI.TREE_TYPE = '1'
                            AND DOI.IS_ENABLE = '1'
                        ");
            //名称
            sqlQueryParser.Sql("DLR_NAME", "    AND DOI.DLR_SHORT_NAME = @DLR_NAME", DbDataType.Other);
            return sqlQueryParser.Query(dicParam);
        }
        //根据车型配置ID和颜色ID查询对应的车型配置颜色
        public DataTable QueryCarColorView(IDictionary<string, string> dicParam)
        {
            // Unlike ExistCarConfigCodeANDColorAndInColor, this matches on ids and applies no
            // enable conditions, so disabled configurations and colours are returned as well.
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            sqlQueryParser.Sql(@"SELECT *
                          FROM V_VE_BASE_CARTYPECONFIGCOLOR G
                         WHERE 1 = 1
                        ");
            //车型配置ID
            sqlQueryParser.Sql("CAR_CONFIG_ID", "   AND G.CAR_CONFIG_ID = @CAR_CONFIG_ID", DbDataType.Other);
            //外饰颜色
            sqlQueryParser.Sql("CAR_COLOR_ID", "   AND G.CAR_COLOR_ID = @CAR_COLOR_ID", DbDataType.Other);
            //内饰颜色
            sqlQueryParser.Sql("CAR_INCOLOR_ID", "   AND G.CAR_INCOLOR_ID = @CAR_INCOLOR_ID", DbDataType.Other);
            return sqlQueryParser.Query(dicParam);
        }

        public DataTable QueryLimitResonByCar_BRand_Code(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            // Returns the id and text of enabled limit reasons. The IS_ENABLE condition comes
            // after the keyed brand fragment; both are ANDed, so their order does not change the
            // result.
            sqlQueryParser.Sql(@"SELECT LIMITR_EASON_ID,LIMITR_EASON
                          FROM T_VE_DB_LIMITR_EASON
                         WHERE 1 = 1
                        ");
            sqlQueryParser.Sql("CAR_BRAND_CODE", "   AND CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.Other);
            sqlQueryParser.Sql(@"   AND IS_ENABLE = '1'
                        ");
            return sqlQueryParser.Query(dicParam);
        }

        public DataTable QueryDlrAuth(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            // Looks up enabled rows for a dealer and car configuration; an empty table means no
            // enabled row matches.
            sqlQueryParser.Sql(@"SELECT *
                          FROM T_VE_DB_VE_ORG_CAR_CONFIG G
                         WHERE 1 = 1
                        AND G.IS_ENABLE='1'
                        ");
            //经销商ID
            sqlQueryParser.Sql("DLR_ID", "   AND G.DLR_ID = @DLR_ID", DbDataType.Other);
            //车型配置ID
            sqlQueryParser.Sql("CAR_CONFIG_ID", "   AND G.CAR_CONFIG_ID = @CAR_CONFIG_ID", DbDataType.Other);
            return sqlQueryParser.Query(dicParam);
        }
        private DSaleOrder dSaleOrder = new DSaleOrder();
        public DataTable checkCustomerInDLR(string dlr_id, string cust_name, string cust_phone, string is_vip, string guid, DbTransaction tran = null)
        {
            // All four conditions are always in the SQL, so each argument has to equal the stored
            // value. NVL reports a null Is_Carower as 0, under the alias Is_Carowner.
            string strSql = @"Select t.Dlr_Cust_No,Nvl(t.Is_Carower, 0) As Is_Carowner,t.CUST_CLASS_CODE
                                  From t_Mdm_Dlr_Cust_Info t
                                 Where t.Cust_Name = @Cust_Name
                                   And t.Phone = @Phone
                                   And t.Dlr_Id = @Dlr_Id
                                    And t.is_vip = @is_vip
                                   and t.is_enable='1'";
            // The dictionary keys must match the @ names in strSql, and guid is passed unchanged
            // to DBVairable.
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            dicParam.Add("Cust_Name", cust_name);
            dicParam.Add("Dlr_Id", dlr_id);
            dicParam.Add("Phone", cust_phone);
            dicParam.Add("is_vip", is_vip);
            DataTable dtReturn;
            // A null tran runs the query on its own; otherwise it runs on the caller's
            // transaction.
            if (tran == null)
                dtReturn = DBVairable.QueryDataByVairable(strSql, dicParam, guid);
            else
                dtReturn = DBVairable.QueryDataByVairableWithTrans(strSql, dicParam, guid, tran);
            return dtReturn;
        }
        public int UpdateBigOrders(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            int intReturn = 0;
            try
            {

                // The update sets UPDATE_CONTROL_ID to itself, so nothing changes. In Oracle it
                // still locks the row until the caller's transaction ends, so the value read next
                // cannot be changed by another transaction meanwhile. It also proves the row
                // exists.
                intReturn = SqlQueryParser.Update(@"UPDATE  T_VE_BU_SALE_ORDER_D 
         SET UPDATE_CONTROL_ID=UPDATE_CONTROL_ID
        WHERE SALE_ORDER_D_ID = @SALE_ORDER_D_ID", dicParam, tran, "SALE_ORDER_D_ID");
                if (intReturn <= 0)
                {
                    // This exception is caught by the method's own catch, so the caller receives 0
                    // rather than the exception.
                    throw new ConcurrencyException();
                }
                // Reset so the update's row count (for example 1) is not returned when the ids
                // differ or the read finds nothing.
                intReturn = 0;
                #region 查询最新并发控制ID
                SqlQueryParser sqlQueryParser = new SqlQueryParser();
                // The id is written into the SQL text between single quotes with embedded quotes
                // doubled, for example O'1 becomes 'O''1'.
                sqlQueryParser.Sql(string.Format(@"SELECT UPDATE_CONTROL_ID FROM T_VE_BU_SALE_ORDER_D 
                        WHERE SALE_ORDER_D_ID = '{0}'", dicParam["SALE_ORDER_D_ID"].ToString().Replace("'", "''")));
                DataTable result = sqlQueryParser.Query(dicParam, tran);
                if (result.Rows.Count > 0)
                {
                    // Returns 1 only when the stored UPDATE_CONTROL_ID equals the caller's copy,
                    // that is when the token the caller read is still current.
                    if (result.Rows[0]["UPDATE_CONTROL_ID"].ToString() == dicParam["UPDATE_CONTROL_ID"])
                    {
                        intReturn = 1;
                    }
                }
                #endregion
            }
            catch (Exception)
            {
                // Any exception in the steps above, including the ConcurrencyException, ends as a
                // return value of 0.
                intReturn = 0;
            }
            return intReturn;
        }

    }
}
