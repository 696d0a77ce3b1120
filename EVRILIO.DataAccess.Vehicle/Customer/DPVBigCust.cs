/*
 * Builds two paged queries over VIP dealer customers: one joined to person records and one joined
 * to company records. Each method starts a SqlQueryParser with a fixed SELECT and WHERE block,
 * then registers optional AND fragments under parameter names, and finally hands the caller's
 * dicParam to QueryPage. The two queries share the same join chain and filters and differ only in
 * the person or company table they join and the key column they expose.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Customer
{ 
    /// <summary>
    /// 大客户维护DAL
    /// </summary>
    public class DPVBigCust
    {

        /// <summary>
        /// 查询用车人
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryPersonPVBigCustInfoPage(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // Only rows with IS_VIP '1' qualify, and each needs a relation row of type '01' whose
            // DLR_CUST_NO points to a second customer row CIF, which supplies the phone and
            // address. The address join uses Oracle's (+) outer-join form, so a customer with no
            // address row still appears with a null ADDR. The intent, brand and person joins are
            // inner, so a VIP without any one of them is left out.
            parser.Sql(@"SELECT CB.CAR_BRAND_CN /*品牌名称*/,
                               P.PERSON_ID,
                               CI.CUST_NAME, /*大客户*/
                               CI.BIRTH_DATE,
                               P.CREATED_DATE,
                               CIF.PHONE, /*用车人联系电话*/
                               CA.ADDR, /*用车人地址*/
                               F_DB_GETLOOKVALUE('VE0013', CIN.VIP_TYPE_CODE, '') VIP_TYPE_CODE_NAME,
                               CIN.VIP_TYPE_CODE,
                               CI.DLR_CUST_NO /*专营店客户编码*/
                          FROM T_MDM_DLR_CUST_INFO     CI,
                               T_MDM_DLR_CUST_RELATION CR,
                               T_MDM_DLR_CUST_INFO     CIF,
                               T_MDM_DLR_CUST_INTENT   CIN,
                               T_MDM_CAR_BRAND         CB,
                               T_MDM_DLR_CUST_ADDR     CA,
                               T_MDM_DLR_CUST_PERSON   P
                         WHERE CI.IS_VIP = '1'
                           AND CI.DLR_CUST_NO = CR.RELATION_NO
                           AND CI.DLR_CUST_NO = P.DLR_CUST_NO
                           AND CR.RELATION_TYPE_CODE = '01'
                           AND CR.DLR_CUST_NO = CIF.DLR_CUST_NO
                           AND CI.DLR_CUST_NO = CIN.DLR_CUST_NO
                           AND CIF.DLR_CUST_NO = CA.DLR_CUST_NO(+)
                           AND CIN.CAR_BRAND_CODE = CB.CAR_BRAND_CODE
                        ");
            // Each fragment begins with AND, so it can only follow the base SQL above; registering
            // it before the SELECT would put AND ahead of the WHERE clause.
            parser.Sql("DLR_ID", "   AND CI.DLR_ID = @DLR_ID", DbDataType.String);

            parser.Sql("VIP_TYPE_CODE", "   AND CIN.VIP_TYPE_CODE = @VIP_TYPE_CODE", DbDataType.String);

            // CUST_NAME goes through Like rather than Sql, so this filter is a LIKE match and not
            // an equality test.
            parser.Like("CUST_NAME", "   AND CI.CUST_NAME LIKE @CUST_NAME");

            // ID is registered through Sql because its SQL
            // fragment is an equality test on P.PERSON_ID.
            parser.Sql("ID", "   AND P.PERSON_ID = @ID", DbDataType.String);

            return parser.QueryPage(dicParam);
        }

        /// <summary>
        /// 查询单位
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryPVBigCustInfoPage(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // Same join chain as the person query, but T_MDM_DLR_CUST_COMP replaces the person
            // table, so COMP_ID, PRINCIPAL_NAME and the company's CREATED_DATE are returned
            // instead of PERSON_ID.
            parser.Sql(@"SELECT CB.CAR_BRAND_CN /*品牌名称*/,
                               COM.COMP_ID,
                               CI.CUST_NAME, /*大客户*/
                               COM.PRINCIPAL_NAME, /*大客户英文*/
                               CI.BIRTH_DATE,
                               COM.CREATED_DATE,
                               CIF.PHONE, /*用车人联系电话*/
                               CA.ADDR, /*用车人地址*/
                               F_DB_GETLOOKVALUE('VE0013', CIN.VIP_TYPE_CODE, '') VIP_TYPE_CODE_NAME,
                               CIN.VIP_TYPE_CODE,
                               CI.DLR_CUST_NO /*专营店客户编码*/
                          FROM T_MDM_DLR_CUST_INFO     CI,
                               T_MDM_DLR_CUST_RELATION CR,
                               T_MDM_DLR_CUST_INFO     CIF,
                               T_MDM_DLR_CUST_INTENT   CIN,
                               T_MDM_CAR_BRAND         CB,
                               T_MDM_DLR_CUST_ADDR     CA,
                               T_MDM_DLR_CUST_COMP     COM
                         WHERE CI.IS_VIP = '1'
                           AND CI.DLR_CUST_NO = CR.RELATION_NO
                           AND CI.DLR_CUST_NO = COM.DLR_CUST_NO
                           AND CR.RELATION_TYPE_CODE = '01'
                           AND CR.DLR_CUST_NO = CIF.DLR_CUST_NO
                           AND CI.DLR_CUST_NO = CIN.DLR_CUST_NO
                           AND CIF.DLR_CUST_NO = CA.DLR_CUST_NO(+)
                           AND CIN.CAR_BRAND_CODE = CB.CAR_BRAND_CODE
                        ");
            parser.Sql("DLR_ID", "   AND CI.DLR_ID = @DLR_ID", DbDataType.String);

            parser.Sql("VIP_TYPE_CODE", "   AND CIN.VIP_TYPE_CODE = @VIP_TYPE_CODE", DbDataType.String);

            parser.Like("CUST_NAME", "   AND CI.CUST_NAME LIKE @CUST_NAME");

            // The company id is matched under the key PERSION_ID, so callers must pass COMP_ID
            // values under that exact name for this filter to apply.
            parser.Sql("PERSION_ID", "   AND COM.COMP_ID = @PERSION_ID", DbDataType.String);

            return parser.QueryPage(dicParam);
        }
    }
}
