/*
 * Reads master data for competitor vehicles. Each method builds an Oracle SELECT with a new
 * SqlQueryParser and returns the DataTable from Query. Both list distinct combinations of brand,
 * series and car type code and name where all three rows are enabled, sorted by brand, series and
 * type code, with ROWNUM as the first column. QueryFailVehicle keeps only the car types that are
 * recorded as FAILER_CAR_TYPE_CODE in visit results. No state is shared between calls.
 */
using System.Collections.Generic;
using System.Data;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    public class DCompeteVehicleQuery
    {
       /// <summary>
       /// A car type appears only when its series and brand join and all three rows have IS_ENABLE
       /// '1'. DISTINCT merges repeated combinations. The SQL has no @ placeholder of its own, and
       /// dicParam is passed straight to Query.
       /// </summary>
       public DataTable QueryCompeteVehicle(IDictionary<string, string> dicParam)
       {
           SqlQueryParser sqlPar = new SqlQueryParser();
           sqlPar.Sql(@"SELECT  ROWNUM ,
                        A.*  
                        FROM 
                        (SELECT  DISTINCT
                        BRAND.COMP_BRAND_CODE,
                        BRAND.COMP_BRAND_CN,
                        CAR_SERIES.COMP_CARSERIES_CODE,
                        CAR_SERIES.COMP_CARSERIES_NAME,
                        CAR_TYPE.COMP_CARTYPE_CODE,
                        CAR_TYPE.COMP_CARTYPE_CN
                        FROM  T_MDM_COMP_CAR_SERIES CAR_SERIES
                        INNER JOIN T_MDM_COMP_CAR_TYPE CAR_TYPE ON CAR_SERIES.COMP_CARSERIES_ID = CAR_TYPE.COMP_CARSERIES_ID
                        INNER JOIN T_MDM_COMP_BRAND BRAND ON BRAND.COMP_BRAND_CODE = CAR_SERIES.COMP_BRAND_CODE
                        WHERE 
                         1=1
                        AND CAR_SERIES.IS_ENABLE = '1'
                        AND BRAND.IS_ENABLE = '1'
                        AND CAR_TYPE.IS_ENABLE = '1') A
                     order by COMP_BRAND_CODE,
                              COMP_CARSERIES_CODE,
                              COMP_CARTYPE_CODE
                        ");
            
            return sqlPar.Query(dicParam);
        }

        /// <summary>
        /// Returns the same columns as QueryCompeteVehicle, with the joins written in the WHERE
        /// clause. A car type is kept only when T_MDM_BU_VISIT_RESULT has a row where
        /// FAILER_CAR_TYPE_CODE equals it, IS_ENABLE is '1', INTENT_LEVEL is 'F' and AUDIT_STATUS
        /// is '1'.
        /// </summary>
        public DataTable QueryFailVehicle(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlPar = new SqlQueryParser();
            sqlPar.Sql(@"SELECT ROWNUM, A.* FROM 
                        (SELECT 
                        DISTINCT
                        BRAND.COMP_BRAND_CODE,
                        BRAND.COMP_BRAND_CN,
                        CAR_SERIES.COMP_CARSERIES_CODE,
                        CAR_SERIES.COMP_CARSERIES_NAME,
                        CAR_TYPE.COMP_CARTYPE_CODE,
                        CAR_TYPE.COMP_CARTYPE_CN
                        FROM  T_MDM_COMP_CAR_SERIES CAR_SERIES,
                        T_MDM_COMP_CAR_TYPE CAR_TYPE,
                        T_MDM_COMP_BRAND BRAND    
                        WHERE BRAND.COMP_BRAND_CODE = CAR_SERIES.COMP_BRAND_CODE
                        AND CAR_SERIES.COMP_CARSERIES_ID = CAR_TYPE.COMP_CARSERIES_ID
                        AND CAR_SERIES.IS_ENABLE = '1'
                        AND BRAND.IS_ENABLE = '1'
                        AND CAR_TYPE.IS_ENABLE = '1') A
                        where EXISTS(SELECT DISTINCT FAILER_CAR_TYPE_CODE FROM T_MDM_BU_VISIT_RESULT 
                                      WHERE 
                                      FAILER_CAR_TYPE_CODE=A.COMP_CARTYPE_CODE
                                      AND IS_ENABLE = '1'
                                      AND INTENT_LEVEL = 'F'
                                      AND AUDIT_STATUS = '1'");
            // The text above leaves the EXISTS subquery open. This DLR_ID-keyed fragment adds the
            // dealer test, the closing parenthesis and the ORDER BY, so keep all three together if
            // it is moved or split. A visit row matches when its DLR_ID equals the caller's value
            // or the literal 'HOST'.
            sqlPar.Sql("DLR_ID", @" AND DLR_ID IN (@DLR_ID,'HOST')) 
                     ORDER BY COMP_BRAND_CODE,
                              COMP_CARSERIES_CODE,
                              COMP_CARTYPE_CODE",DbDataType.UnKnown);
            
            return sqlPar.Query(dicParam);
        }

    }
}
