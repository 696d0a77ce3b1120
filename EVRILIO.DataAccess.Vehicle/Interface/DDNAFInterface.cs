/*
 * Records DNAF loan-vehicle allotment events as rows in T_VE_BU_DNAF_ALLOT, inside a DbTransaction
 * supplied by the caller. AddDNAFAllot appends an enabled allotment row with ASSIGN_TYPE '1'.
 * CancelDNAFAllot first looks for the VIN's newest enabled row that has no BATCH_CODE. If it finds
 * one, it writes a disabled cancellation row (ASSIGN_TYPE '2') and then disables the old row under
 * an UPDATE_CONTROL_ID check. Otherwise it writes an enabled cancellation row, but only when an
 * enabled batched row exists for the VIN. Writes go through SqlQueryParser.Update with the
 * transaction, lookups go through DBVairable, and every write whose row count is wrong throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Common;
using System.Data;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
using EVRILIO.DataAccess.Vehicle.BaseData;

namespace EVRILIO.DataAccess.Vehicle.Interface
{
    /// <summary>
    /// 功能：DNAF贷款车辆接口
    /// </summary>
    public class DDNAFInterface
    {
        /// <summary>
        /// 添加DNAF贷款车辆分配信息
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParam">参数哈西表</param>
        public void AddDNAFAllot(DbTransaction tran, IDictionary<string, string>
            dicParam)
        {
            // Both guards run before any SQL is built, so a null transaction or parameter map
            // surfaces as a DataAccessException rather than as a failure inside the query helper.
            if (tran == null)
            {
                throw new DataAccessException("数据库事务不能为空");
            }
            if (dicParam == null)
            {
                throw new DataAccessException("参数dicParameter不能为空");
            }
            StringBuilder strB = new StringBuilder();
            // Only brand, dealer, VIN, price and assignment date come from the caller. The ID and
            // UPDATE_CONTROL_ID are fresh SYS_GUID() values, and IS_ENABLE '1' makes this the
            // active row. SDP user and org fall back to '88888' and '2' when SDP_CONTEXT returns
            // null. ASS_DATE must be text in 'YYYY-MM-DD HH24:MI:SS' form, or TO_DATE fails.
            strB.Append("  \r\n                         INSERT INTO T_VE_BU_DNAF_ALLOT\r\n                           (DNAF_ALLOT_ID,           /*DNAF分配ID*/\r\n                            CAR_BRAND_CODE,          /*车辆品牌编码*/\r\n                            DLR_ID,                  /*专营店ID*/\r\n                            VIN,                     /*VIN*/\r\n                            CAR_PRICE,               /*车辆价格*/\r\n                            ASS_DATE,                /*分配时间*/\r\n                            ASSIGN_TYPE,             /*分配类型，1配车、2配车解除*/\r\n                            PAY_STATUS,              /*付款状态*/\r\n                            CAR_SORT,                /*车辆类型，旧约束字段，由于约束取消，当前只给固定值，无实际意义*/\r\n                            CREATOR,                 /*创建人*/\r\n                            CREATED_DATE,            /*创建时间*/\r\n                            MODIFIER,                /*修改人*/\r\n                            LAST_UPDATED_DATE,       /*修改时间*/\r\n                            IS_ENABLE,               /*是否可用*/\r\n                            SDP_USER_ID,             /*SDP用户ID*/\r\n                            SDP_ORG_ID,              /*SDP组织ID*/\r\n                            UPDATE_CONTROL_ID)       /*并发控制字段*/\r\n                          values\r\n                          (\r\n                            SYS_GUID(),\r\n                            @CAR_BRAND_CODE,\r\n                            @DLR_ID,\r\n                            @VIN,\r\n                            @CAR_PRICE,\r\n                            TO_DATE(@ASS_DATE,'YYYY-MM-DD HH24:MI:SS'),\r\n                            '1',\r\n                            '1',\r\n                            '0',\r\n                            'SYSTEM',\r\n                            SYSTIMESTAMP,\r\n                            'SYSTEM',\r\n                            SYSTIMESTAMP,\r\n                            '1',\r\n                            NVL(SYS_CONTEXT('SDP_CONTEXT','USERID'),'88888'),\r\n                            NVL(SYS_CONTEXT('SDP_CONTEXT','ORGID'),'2'),\r\n                            SYS_GUID()\r\n                           )");
            //1、新增DNAF分配车辆
            string[] keys = new string[] { "CAR_BRAND_CODE" ,"DLR_ID" ,"VIN" ,"CAR_PRICE","ASS_DATE"};
            // The keys array names the dicParam entries bound to the statement's @ placeholders,
            // so each of these five must be present in the map.
            Int32 iCount = SqlQueryParser.Update(strB.ToString(), dicParam, tran, keys);
            // A zero row count is not returned to the caller; it is raised as
            // ConcurrencyException.
            if (iCount == 0)
            {
                throw new ConcurrencyException();
            }
        }

        /// <summary>
        /// Records that a VIN's allotment is released. dicParam must hold VIN, CAR_BRAND_CODE,
        /// DLR_ID, CAR_PRICE, ASS_DATE and the UNIQUE_FLAG key, plus CREATOR for the unbatched
        /// branch. When neither lookup finds an enabled row for the VIN, the method returns without
        /// writing anything.
        /// </summary>
        public void CancelDNAFAllot(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            if (tran == null)
            {
                throw new DataAccessException("数据库事务不能为空");
            }
            if (dicParam == null)
            {
                throw new DataAccessException("参数dicParameter不能为空");
            }
            StringBuilder strB = new StringBuilder();
            // The ORDER BY sits in an inner query because Oracle assigns ROWNUM before sorting
            // within one query block. Filtering ROWNUM=1 outside therefore picks the newest
            // enabled, unbatched row for the VIN rather than an arbitrary one.
            strB.Append("SELECT DNAF_ALLOT_ID,UPDATE_CONTROL_ID FROM \r\n                           (SELECT DNAF_ALLOT_ID,UPDATE_CONTROL_ID FROM T_VE_BU_DNAF_ALLOT WHERE VIN=@VIN AND IS_ENABLE='1' \r\n                           AND BATCH_CODE IS NULL ORDER BY CREATE_DATE DESC) A WHERE ROWNUM=1");
            //查询dnaf的车辆分配信息
            IDictionary<string, string> mypar = new Dictionary<string, string>();
            // VIN is trimmed for the lookups only; the later INSERTs bind the untrimmed VIN from
            // dicParam.
            mypar.Add("VIN",dicParam["VIN"].ToString().Trim());
       
            // The lookup runs through DBVairable with the UNIQUE_FLAG value instead of through
            // tran, so that entry must exist in dicParam.
            DataTable dt = DBVairable.QueryDataByVairable(strB.ToString(), mypar, dicParam[StaticConstant.UNIQUE_FLAG]
        .ToString(), null);
            // A null table and an empty table are both treated as having no unbatched allotment,
            // and control falls to the batched check below.
            if (dt != null && dt.Rows.Count > 0)
            {
                // Columns 0 and 1 follow the SELECT list: DNAF_ALLOT_ID, then UPDATE_CONTROL_ID.
                // The control ID is kept for the optimistic check in the UPDATE below.
                string id = dt.Rows[0][0].ToString();
                string control_id = dt.Rows[0][1].ToString();

                strB.Clear();
                // This cancellation row has IS_ENABLE '0', so it is stored as history and never
                // becomes the active row. Unlike the other inserts, its CREATOR comes from the
                // caller.
                strB.Append("INSERT INTO T_VE_BU_DNAF_ALLOT\r\n                           (DNAF_ALLOT_ID,           /*DNAF分配ID*/\r\n                            CAR_BRAND_CODE,          /*车辆品牌编码*/\r\n                            DLR_ID,                  /*专营店ID*/\r\n                            VIN,                     /*VIN*/\r\n                            CAR_PRICE,               /*车辆价格*/\r\n                            ASS_DATE,                /*分配时间*/\r\n                            ASSIGN_TYPE,             /*分配类型，1配车、2配车解除*/\r\n                            PAY_STATUS,              /*付款状态*/\r\n                            CAR_SORT,                /*车辆类型，旧约束字段，由于约束取消，当前只给固定值，无实际意义*/\r\n                            CREATOR,                 /*创建人*/\r\n                            CREATED_DATE,            /*创建时间*/\r\n                            MODIFIER,                /*修改人*/\r\n                            LAST_UPDATED_DATE,       /*修改时间*/\r\n                            IS_ENABLE,               /*是否可用*/\r\n                            SDP_USER_ID,             /*SDP用户ID*/\r\n                            SDP_ORG_ID,              /*SDP组织ID*/\r\n                            UPDATE_CONTROL_ID)       /*并发控制字段*/\r\n                          values\r\n                          (\r\n                            SYS_GUID(),\r\n                            @CAR_BRAND_CODE,\r\n                            @DLR_ID,\r\n                            @VIN,\r\n                            @CAR_PRICE,\r\n                            TO_DATE(@ASS_DATE,'YYYY-MM-DD HH24:MI:SS'),\r\n                            '2',\r\n                            '1',\r\n                            '0',\r\n                            @CREATOR,\r\n                            SYSTIMESTAMP,\r\n                            'SYSTEM',\r\n                            SYSTIMESTAMP,\r\n                            '0',\r\n                            NVL(SYS_CONTEXT('SDP_CONTEXT','USERID'),'88888'),\r\n                            NVL(SYS_CONTEXT('SDP_CONTEXT','ORGID'),'2'),\r\n                            SYS_GUID()\r\n                           )");
                //1、新增DNAF分配车辆
                string[] keys = new string[] { "CAR_BRAND_CODE", "DLR_ID", "VIN", "CAR_PRICE", "ASS_DATE","CREATOR"};
                // CREATOR joins the bound keys because only this statement uses @CREATOR; exactly
                // one inserted row is required.
                Int32 iCount = SqlQueryParser.Update(strB.ToString(), dicParam, tran, keys);
                if (iCount != 1)
                {
                    throw new Exception("配车解除失败：DNAF贷款车辆配车解除信息保存未成功！");
                }

                strB.Clear();
                // The old row is disabled only if its UPDATE_CONTROL_ID still equals the value
                // just read, and a new GUID is written in its place. Example: this call reads id A
                // with control C, but another caller has already changed C to D. The UPDATE then
                // matches 0 rows and this method throws.
                strB.Append(" UPDATE T_VE_BU_DNAF_ALLOT SET IS_ENABLE='0',UPDATE_CONTROL_ID=SYS_GUID()  WHERE DNAF_ALLOT_ID=@DNAF_ALLOT_ID AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ");
                 IDictionary<string, string> oldAllotParams = new Dictionary<string, string> { { "DNAF_ALLOT_ID", id }, { "UPDATE_CONTROL_ID", control_id } };
                // No keys array is passed, so both entries of oldAllotParams are bound. The insert
                // above has already run in tran, so after this exception the caller must roll
                // back. Otherwise a cancellation row is left beside a still-enabled allotment.
                iCount = SqlQueryParser.Update(strB.ToString(), oldAllotParams, tran);
                if (iCount != 1)
                {
                    throw new Exception("配车解除失败：DNAF贷款车辆配车解除信息保存未成功！");
                }
            }
            else
            {
                //验证是否下发过rda，如果下发过RDA，那么需要发送配车解除给DNAF
                strB.Clear();
                // Reached when no enabled unbatched row exists. An enabled row with BATCH_CODE set
                // still calls for a cancellation record, but that batched row itself stays
                // enabled.
                strB.Append("SELECT DNAF_ALLOT_ID FROM T_VE_BU_DNAF_ALLOT WHERE VIN=@VIN AND IS_ENABLE='1' AND BATCH_CODE IS NOT NULL");
                DataTable dt1 = DBVairable.QueryDataByVairable(strB.ToString(), mypar, dicParam[StaticConstant.UNIQUE_FLAG]
        .ToString(), null);
                // Any number of matching batched rows leads to a single cancellation insert; with
                // none, nothing is written.
                if (dt1.Rows.Count > 0)
                {
                    //配车解除
                    strB.Clear();
                    // This cancellation row is enabled, with IS_ENABLE '1' and CREATOR 'SYSTEM',
                    // unlike the disabled row from the unbatched branch. It therefore remains an
                    // enabled row for the VIN.
                    strB.Append("  \r\n                         INSERT INTO T_VE_BU_DNAF_ALLOT\r\n                           (DNAF_ALLOT_ID,           /*DNAF分配ID*/\r\n                            CAR_BRAND_CODE,          /*车辆品牌编码*/\r\n                            DLR_ID,                  /*专营店ID*/\r\n                            VIN,                     /*VIN*/\r\n                            CAR_PRICE,               /*车辆价格*/\r\n                            ASS_DATE,                /*分配时间*/\r\n                            ASSIGN_TYPE,             /*分配类型，1配车、2配车解除*/\r\n                            PAY_STATUS,              /*付款状态*/\r\n                            CAR_SORT,                /*车辆类型，旧约束字段，由于约束取消，当前只给固定值，无实际意义*/\r\n                            CREATOR,                 /*创建人*/\r\n                            CREATED_DATE,            /*创建时间*/\r\n                            MODIFIER,                /*修改人*/\r\n                            LAST_UPDATED_DATE,       /*修改时间*/\r\n                            IS_ENABLE,               /*是否可用*/\r\n                            SDP_USER_ID,             /*SDP用户ID*/\r\n                            SDP_ORG_ID,              /*SDP组织ID*/\r\n                            UPDATE_CONTROL_ID)       /*并发控制字段*/\r\n                          values\r\n                          (\r\n                            SYS_GUID(),\r\n                            @CAR_BRAND_CODE,\r\n                            @DLR_ID,\r\n                            @VIN,\r\n                            @CAR_PRICE,\r\n                            TO_DATE(@ASS_DATE,'YYYY-MM-DD HH24:MI:SS'),\r\n                            '2',\r\n                            '1',\r\n                            '0',\r\n                            'SYSTEM',\r\n                            SYSTIMESTAMP,\r\n                            'SYSTEM',\r\n                            SYSTIMESTAMP,\r\n                            '1',\r\n                            NVL(SYS_CONTEXT('SDP_CONTEXT','USERID'),'88888'),\r\n                            NVL(SYS_CONTEXT('SDP_CONTEXT','ORGID'),'2'),\r\n                            SYS_GUID()\r\n                           )");
                    //1、新增DNAF分配车辆
                    string[] keys = new string[] { "CAR_BRAND_CODE", "DLR_ID", "VIN", "CAR_PRICE", "ASS_DATE"};
                    // CREATOR is not bound here because the statement hard-codes 'SYSTEM'. Any
                    // count other than one inserted row throws, leaving the rollback to the
                    // caller.
                    Int32 iCount = SqlQueryParser.Update(strB.ToString(), dicParam, tran, keys);
                    if (iCount != 1)
                    {
                        throw new Exception("配车解除失败：DNAF贷款车辆配车解除信息保存未成功！");
                    }
                    
                }
                
            }
        }

    }
}
