/*
 * Maintains the order schedule for base car series in T_VE_DB_BATCH_ORDER_SCHEDULE, and reads or
 * changes one order-audit switch held as a system parameter. The paged query returns each schedule
 * with its series data, its type name from lookup type VE0251, and its UPDATE_CONTROL_ID under the
 * alias UPDATE_CONTROL_IDS. The update and delete statements then require that alias back in their
 * WHERE clause. QueryBaseSeriesExist is the lookup run before a delete. SetSwitch and UpdateSwitch
 * both pin the parameter code and DLR_ID themselves, and the UPDATE_CONTROL_ID that SetSwitch
 * returns is the value UpdateSwitch demands.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
using VELTALIX.TEC.Data.Data2;
namespace EVRILIO.DataAccess.Vehicle.BaseData.PurchaseBatchAssignRule
{
    /// <summary>
    /// 采购订单档期安排
    /// </summary>
    public class DBatchPurchaseOrderSchedule
    {

        /// <summary>
        /// 采购批单档期安排列表查询
        /// </summary>
        /// <param name="dicParam">参数集</param>
        /// <returns>返回采购订单列表查询结果集</returns>
        public IDictionary<string, object> QueryBatchPurchaseOrderScheduleSet(IDictionary<string, string> dicParam)
        {
            #region 参数

            SqlQueryParser sqlTool = new SqlQueryParser();
            // The inner select joins each schedule to its enabled base series and to the enabled
            // VE0251 lookup value matching SET_TYPE_CODE. Wrapping it as AA lets the filters below
            // use output names such as IS_ENABLES, which holds the schedule's own IS_ENABLE apart
            // from the series' IS_ENABLE brought in by A.*. Every row carries IS_SELECTED '0'.
            sqlTool.Sql(@"SELECT * FROM (SELECT A.*,
            '0' AS IS_SELECTED,
            B.LOOKUP_VALUE_CODE,
            B.LOOKUP_VALUE_NAME,
            B.LOOKUP_VALUE_NAME SET_TYPE_CN,
            C.SET_TYPE_CODE,
            C.MODIFIER,  /*最后更新人*/
            TO_DATE(TO_CHAR(C.ORDER_BEGIN_TIME,'YYYY-MM-DD HH24:MI:SS'),'YYYY-MM-DD HH24:MI:SS') ORDER_BEGIN_TIME,    /*开始时间*/
            TO_DATE(TO_CHAR(C.ORDER_END_TIME,'YYYY-MM-DD HH24:MI:SS'),'YYYY-MM-DD HH24:MI:SS') ORDER_END_TIME,  /*结束时间*/
            C.IS_ENABLE AS IS_ENABLES,
            C.UPDATE_CONTROL_ID  AS UPDATE_CONTROL_IDS ,   /*并发*/
            C.BATCH_ORDER_SCHEDULE_ID  /*主键ID*/
            FROM T_VE_DB_BATCH_ORDER_SCHEDULE C
			INNER JOIN  V_VE_BASE_BASESERIES A   ON C.BASE_SERIES_ID=A.BASE_SERIES_ID AND A.IS_ENABLE='1'
            INNER JOIN (SELECT P.LOOKUP_VALUE_CODE,LOOKUP_VALUE_NAME 
            FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='VE0251' AND P.IS_ENABLE='1')  B ON 1=1 AND C.SET_TYPE_CODE=B.LOOKUP_VALUE_CODE 
            WHERE 1=1
            ORDER  BY A.CAR_BRAND_CODE,A.CAR_SERIES_CODE,A.BASE_SERIES_CODE,B.LOOKUP_VALUE_CODE
            ) AA WHERE 1=1");

            // Each keyed fragment names the dicParam entry that supplies its placeholder; all of
            // them start with AND after the outer WHERE 1=1.
            sqlTool.Sql("CAR_BRAND_CODE", "  AND AA.CAR_BRAND_CODE=@CAR_BRAND_CODE  "); /*品牌*/
            // The base series id list, column AA.BASE_SERIES_ID and 600 go to
            // GetQueryConditionUseOr, and the returned fragment is appended unchanged.
            if (dicParam.ContainsKey("BASE_SERIES_IDS") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_IDS"]))
                sqlTool.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_IDS"].ToString(), "AA.BASE_SERIES_ID", 600));     /*基准车系*/
            if (dicParam.ContainsKey("IS_ENABLE") && !string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            sqlTool.Sql("IS_ENABLE", " AND AA.IS_ENABLES=@IS_ENABLE   /*是否启用*/");
            if (dicParam.ContainsKey("SET_TYPE_CODE") && !string.IsNullOrEmpty(dicParam["SET_TYPE_CODE"]))
                sqlTool.Sql("SET_TYPE_CODE", "  AND AA.SET_TYPE_CODE=@SET_TYPE_CODE  /*类型*/");
            // Both time filters take text in 'YYYY-MM-DD HH24:MI:SS' form and are inclusive; the
            // end bound reads from the DPT_ENDTIME entry, not ORDER_END_TIME.
            sqlTool.Sql("ORDER_BEGIN_TIME", "  AND AA.ORDER_BEGIN_TIME >=TO_DATE(@ORDER_BEGIN_TIME,'YYYY-MM-DD HH24:MI:SS') "); /*开始时间*/
            sqlTool.Sql("DPT_ENDTIME", "  AND AA.ORDER_END_TIME <= TO_DATE(@DPT_ENDTIME,'YYYY-MM-DD HH24:MI:SS')"); /*结束时间*/
            // This outer ORDER BY sets the returned order: base series code, then type code.
            sqlTool.Sql(" ORDER  BY AA.BASE_SERIES_CODE,AA.LOOKUP_VALUE_CODE ");
            
            #endregion    

            // QueryPage runs the assembled query with dicParam and returns its result dictionary.
            return sqlTool.QueryPage(dicParam);
        }
        /// <summary>
        /// 采购订单档期安排新增
        /// </summary>
        /// <param name="dicParam">参数集</param>
        /// <returns>返回修改是否改动成功标识</returns>
        public int AddBatchPurchaseOrderScheduleSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The new row gets a SYS_GUID() key and its own SYS_GUID() control id.
            // LOOKUP_VALUE_CODE is stored as SET_TYPE_CODE, IS_ENABLES as IS_ENABLE, and USER_ID
            // as both creator and modifier. The SDP columns come from the SDP_CONTEXT session
            // context, with fixed fallbacks when it is unset. Both times must be text in
            // 'YYYY-MM-DD HH24:MI:SS' form.
            int num2 = SqlQueryParser.Update(@" 
                             INSERT INTO
                             T_VE_DB_BATCH_ORDER_SCHEDULE T
                             (
                             BATCH_ORDER_SCHEDULE_ID,  /*ID*/
                             BASE_SERIES_ID,  /*基准车系ID*/
                             ORDER_BEGIN_TIME, /*订单开始时间*/
                             ORDER_END_TIME,
                             SET_TYPE_CODE,   /*类型*/
                             CREATOR,
                             CREATED_DATE,  
                             MODIFIER,
                             LAST_UPDATED_DATE,
                             IS_ENABLE,
                             SDP_USER_ID,
                             SDP_ORG_ID,
                             UPDATE_CONTROL_ID
                             )
                             VALUES
                             (
                             SYS_GUID(),
                             @BASE_SERIES_ID,
                             TO_DATE(@ORDER_BEGIN_TIME,'YYYY-MM-DD HH24:MI:SS'),
                             TO_DATE(@ORDER_END_TIME,'YYYY-MM-DD HH24:MI:SS'),
                             @LOOKUP_VALUE_CODE,
                             @USER_ID,
                             SYSTIMESTAMP,
                             @USER_ID,
                             SYSTIMESTAMP,
                             @IS_ENABLES,
                             NVL(SYS_CONTEXT('SDP_CONTEXT','USERID'),'88888'),
                             NVL(SYS_CONTEXT('SDP_CONTEXT','ORGID'),'2'),
                             SYS_GUID()
                             )", dicParam, tran, "BASE_SERIES_ID", "ORDER_BEGIN_TIME", "ORDER_END_TIME", "LOOKUP_VALUE_CODE", "USER_ID", "IS_ENABLES");
            // Update's value is returned unchanged for the caller to judge.
            return num2;
        }
        /// <summary>
        /// 采购订单档期安排修改
        /// </summary>
        /// <param name="dicParam">参数集</param>
        /// <returns>返回修改是否改动成功标识</returns>
        public int UpdateBatchPurchaseOrderScheduleSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // The row must match the schedule id, its base series and the UPDATE_CONTROL_IDS token
            // from the query, so a row changed since it was read is not matched. LAST_UPDATED_DATE
            // and UPDATE_CONTROL_ID are reset to their column defaults rather than given values
            // here.
            int num = SqlQueryParser.Update(@"           UPDATE 
                            T_VE_DB_BATCH_ORDER_SCHEDULE T
                            SET T.ORDER_BEGIN_TIME=TO_DATE(@ORDER_BEGIN_TIME,'YYYY-MM-DD HH24:MI:SS'),  /*开始时间*/
                             T.ORDER_END_TIME=TO_DATE(@ORDER_END_TIME,'YYYY-MM-DD HH24:MI:SS'),  /*结束时间*/
                             T.IS_ENABLE=@IS_ENABLES   /*状态*/,
                             T.LAST_UPDATED_DATE=DEFAULT,T.UPDATE_CONTROL_ID=DEFAULT,MODIFIER=@USER_ID
                             WHERE
                             T.BATCH_ORDER_SCHEDULE_ID=@BATCH_ORDER_SCHEDULE_ID
                             AND T.BASE_SERIES_ID=@BASE_SERIES_ID   /*基准车系ID*/
                              AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_IDS
                              ", dicParam, tran, "ORDER_BEGIN_TIME", "ORDER_END_TIME", "IS_ENABLES", "BATCH_ORDER_SCHEDULE_ID", "BASE_SERIES_ID", "USER_ID", "UPDATE_CONTROL_IDS");
            return num;
        }


        /// <summary>
        /// 采购订单档期安排页面删除时先验证
        /// </summary>
        /// <param name="dicParam">参数集</param>
        /// <returns>返回采购订单档期安排列表查询结果集</returns>

        public DataTable QueryBaseSeriesExist(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlTool = new SqlQueryParser();
            // The filters rely on the WHERE opened by the BASE_SERIES_ID fragment; the two later
            // fragments begin with AND and narrow it by set type and schedule id.
            sqlTool.Sql("SELECT *\r\n" +
                          "FROM T_VE_DB_BATCH_ORDER_SCHEDULE\r\n" +
                        "");
            sqlTool.Sql("BASE_SERIES_ID", " WHERE BASE_SERIES_ID = @BASE_SERIES_ID");
            sqlTool.Sql("SET_TYPE_CODE", "   AND SET_TYPE_CODE = @SET_TYPE_CODE");
            sqlTool.Sql("BATCH_ORDER_SCHEDULE_ID", "   AND BATCH_ORDER_SCHEDULE_ID=@BATCH_ORDER_SCHEDULE_ID");
            // Query binds the placeholders from dicParam and returns the matching rows with all
            // columns.
            return sqlTool.Query(dicParam);
        }


        /// <summary>
        /// 采购订单档期安排页面删除时
        /// </summary>
        /// <param name="dicParam">参数集</param>
        /// <returns>返回修改是否改动成功标识</returns>
        public int DeleteBatchPurchaseOrderScheduleSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // Deletes only when both the schedule id and the UPDATE_CONTROL_IDS token match, so a
            // schedule changed since it was read stays in place.
            int num = SqlQueryParser.Update(@"         DELETE T_VE_DB_BATCH_ORDER_SCHEDULE
                               WHERE 
                               BATCH_ORDER_SCHEDULE_ID=@BATCH_ORDER_SCHEDULE_ID
                               AND
                               UPDATE_CONTROL_ID=@UPDATE_CONTROL_IDS", dicParam, tran, "BATCH_ORDER_SCHEDULE_ID", "UPDATE_CONTROL_IDS");
            return num;
        }




        #region 采购订单审核开关

        /// <summary>
        /// 查询采购单审核开关
        /// </summary>
        /// <param name="dicParameter">查询参数集</param>
        /// <returns></returns>
        public IDictionary<string, string> SetSwitch(IDictionary<string, string> dicParameter)
        {
            // Both checks run before the dictionary is changed; CAR_BRAND_CODE must be present and
            // non-empty.
            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");

            // These two entries overwrite whatever the caller passed, in the caller's own
            // dictionary, so the lookup targets this parameter code under StaticConstant.MAIN_ID.
            dicParameter["DLR_ID"] = StaticConstant.MAIN_ID; 
            dicParameter["PARAMETER_CODE"] = "SYS_VE_PV_00056"; 

            ///查询参数表定义的值
            DataTable dtResult = DSysInfoConfigure.QuerySysInfoByCode(dicParameter);

            // Only the first matching row is read, and no rows throws instead of returning a
            // default.
            if (dtResult != null && dtResult.Rows != null && dtResult.Rows.Count > 0)
            {
                //返回结果集
                IDictionary<string, string> dicResult = new Dictionary<string, string>();    


                dicResult[MessageType.消息返回标记] = "1"; 
                dicResult[MessageType.用户提醒信息] = "查询采购单审核开关成功！"; 

                // PARAMETER_VALUE is returned as SwitchValue, next to the row's UPDATE_CONTROL_ID,
                // which UpdateSwitch requires back.
                dicResult["SwitchValue"] = dtResult.Rows[0]["PARAMETER_VALUE"].ToString(); //参数值
                dicResult["UPDATE_CONTROL_ID"] = dtResult.Rows[0]["UPDATE_CONTROL_ID"].ToString(); 

                return dicResult;
            }
            else
                throw new DataAccessException("查询结果为空");
        }
        /// <summary>
        /// 修改采购单审核
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParameter">参数集</param>
        /// <returns>修改结果</returns>
        public IDictionary<string, object> UpdateSwitch(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // The result keys here are FLAG and USER_MSG, unlike the MessageType keys that
            // SetSwitch returns.
            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            // The transaction, value, modifier, brand and control id must all be present and
            // non-empty; otherwise DataAccessException is thrown before any write.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("PARAMETER_VALUE") || string.IsNullOrEmpty(dicParameter["PARAMETER_VALUE"]))
            {
                throw new DataAccessException("参数PARAMETER_VALUE不能为空");
            }
            if (!dicParameter.ContainsKey("MODIFIER")
                        || string.IsNullOrEmpty(dicParameter["MODIFIER"]))
            {
                throw new DataAccessException("参数MODIFIER不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
            }

            if (!dicParameter.ContainsKey("UPDATE_CONTROL_ID")
                || string.IsNullOrEmpty(dicParameter["UPDATE_CONTROL_ID"]))
            {
            throw new DataAccessException("参数UPDATE_CONTROL_ID不能为空");
            }
             
            // As in SetSwitch, the code and DLR_ID are forced into the caller's dictionary so only
            // this parameter is targeted.
            dicParameter["PARAMETER_CODE"] = "SYS_VE_PV_00056";
            dicParameter["DLR_ID"] = StaticConstant.MAIN_ID;



            //更新系统参数定义
            if (DSysInfoConfigure.UpdateSysInfo(tran, dicParameter))
            {
                dicResult["FLAG"] = "1";
                dicResult["USER_MSG"] = "保存成功";
            }
            else
            {
                dicResult["FLAG"] = "0";
                dicResult["USER_MSG"] = "保存失败";
            }
            return dicResult;
        }
        #endregion

    }


}
