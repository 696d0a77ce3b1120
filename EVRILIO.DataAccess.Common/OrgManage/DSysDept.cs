/*
 * Reads and writes department rows in T_MDM_ORG_DEPT. The three query methods build SQL with @
 * placeholders from an object dictionary and copy each value they use into a string dictionary.
 * Every method runs its SQL through DBVairable, passing the dictionary's
 * StaticConstant.UNIQUE_FLAG entry, so that key must be present. CheckDeptCode counts departments
 * already holding a code, and UpdateDlrDeptInfo does not run that check itself. UpdateDlrDeptInfo
 * inserts or updates a dealer department with the caller's transaction and throws
 * ConcurrencyException when no row is written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using EVRILIO.Tools;
using System.Data.Common;

namespace EVRILIO.DataAccess.Common.OrgManage
{
    /// <summary>
    /// 部门信息维护
    /// </summary>
    public class DSysDept
    {
        /// <summary>
        /// 查询部门列表
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public DataTable QueryDeptList(IDictionary<string, object> dic)
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(@" SELECT T.DEPT_ID,T.DEPT_CODE, T.DEPT_NAME, T.PARENT_DEPT_ID,
                               T.DEPT_DESC, T.IS_ENABLE,T.IS_DLR_DEPT, T.CAR_BRAND_CODE
                          FROM T_MDM_ORG_DEPT T");
            // Because R.org_belong_type is tested in WHERE, departments with no relation row are
            // dropped and the LEFT JOIN acts as an inner join. A department with several matching
            // relation rows appears once per row.
            sbSql.Append("  LEFT JOIN T_MDM_ORG_RELATION_REAL R ON R.LINK_ID=T.DEPT_ID  ");
            sbSql.Append(" WHERE T.IS_ENABLE = '1' And r.org_belong_type='8' ");
            IDictionary<string, string> IdicPara = new Dictionary<string, string>();
            if (dic.ContainsKey("CAR_BRAND_CODE") && dic["CAR_BRAND_CODE"].ToString() != "")
            {
                sbSql.Append(" AND T.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
                IdicPara.Add("CAR_BRAND_CODE", dic["CAR_BRAND_CODE"].ToString());
            }

            if (dic.ContainsKey("IS_DLR_DEPT") && dic["IS_DLR_DEPT"].ToString() != "")
            {
                sbSql.Append(" AND T.IS_DLR_DEPT = @IS_DLR_DEPT ");
                IdicPara.Add("IS_DLR_DEPT", dic["IS_DLR_DEPT"].ToString());
            }
            if (dic.ContainsKey("ORG_TREE_ID") && dic["ORG_TREE_ID"].ToString() != "")
            {
                // Matches relation rows for the given tree node and for its direct children. The
                // ID is written into the SQL with quotes doubled.
                string orgTreeId = dic["ORG_TREE_ID"].ToString().Replace("'", "''");
                sbSql.Append(" AND R.ORG_TREE_ID IN (SELECT RE.ORG_TREE_ID FROM T_MDM_ORG_RELATION RE WHERE RE.ORG_TREE_ID='" + orgTreeId + "' OR RE.PARENT_ORG_TREE_ID='" + orgTreeId + "') ");
            }
            DataTable dtTemp = DBVairable.QueryDataByVairable(sbSql.ToString(), IdicPara, dic[StaticConstant.UNIQUE_FLAG].ToString(), null);
            return dtTemp;
        }

        /// <summary>
        /// 查询经销部门信息
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public DataTable QueryDlrDeptInfo(IDictionary<string, object> dic)
        {
            StringBuilder sbSql = new StringBuilder();
            // ENABLE_STATUS turns IS_ENABLE '1' and '0' into display text and is null for any
            // other value. The join keeps only departments whose brand is enabled.
            sbSql.Append(@" SELECT BR.CAR_BRAND_EN,
                               BR.CAR_BRAND_CN,
                               T.DEPT_ID,
                               T.DEPT_CODE,
                               T.DEPT_NAME,
                               T.DEPT_DESC,
                               T.IS_ENABLE,
                               DECODE(T.IS_ENABLE, '1', '是', '0', '否') AS ENABLE_STATUS,
                               T.CAR_BRAND_CODE
                          FROM T_MDM_ORG_DEPT T, T_MDM_CAR_BRAND BR
                         WHERE T.IS_DLR_DEPT = '1'
                           AND T.CAR_BRAND_CODE = BR.CAR_BRAND_CODE
                           AND BR.IS_ENABLE = '1'");
            IDictionary<string, string> IdicPara = new Dictionary<string, string>();
            if (dic.ContainsKey("CAR_BRAND_CODE") && dic["CAR_BRAND_CODE"].ToString() != "")
            {
                sbSql.Append(" AND T.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
                IdicPara.Add("CAR_BRAND_CODE", dic["CAR_BRAND_CODE"].ToString());
            }
            if (dic.ContainsKey("DEPT_CODE") && dic["DEPT_CODE"].ToString() != "")
            {
                // No wildcards are added here, so DEPT_CODE and DEPT_NAME match exactly unless the
                // caller includes % in the value.
                sbSql.Append(" AND T.DEPT_CODE LIKE @DEPT_CODE ");
                IdicPara.Add("DEPT_CODE", dic["DEPT_CODE"].ToString());
            }
            if (dic.ContainsKey("DEPT_NAME") && dic["DEPT_NAME"].ToString() != "")
            {
                sbSql.Append(" AND T.DEPT_NAME LIKE @DEPT_NAME ");
                IdicPara.Add("DEPT_NAME", dic["DEPT_NAME"].ToString());
            }
            DataTable dtTemp = DBVairable.QueryDataByVairable(sbSql.ToString(), IdicPara, dic[StaticConstant.UNIQUE_FLAG].ToString(), null);
            return dtTemp;
        }

        /// <summary>
        /// 校验经销部门代码是否重复
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public int CheckDeptCode(IDictionary<string, object> dic)
        {
            // Returns how many departments already use DEPT_CODE, counted across all departments
            // and not only dealer departments. Both the given and stored codes are compared in
            // upper case, so the match ignores case.
            int intRow = 0;
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(" SELECT COUNT(1) AS NUM FROM T_MDM_ORG_DEPT T WHERE UPPER(T.DEPT_CODE)=@DEPT_CODE");
            IDictionary<string, string> IdicPara = new Dictionary<string, string>();
            IdicPara.Add("DEPT_CODE", dic["DEPT_CODE"].ToString().ToUpper());
            DataTable dtTemp = DBVairable.QueryDataByVairable(sbSql.ToString(), IdicPara, dic[StaticConstant.UNIQUE_FLAG].ToString(), null);
            // COUNT returns a single row, so the parsed NUM is the result; 0 stays only if no row
            // comes back.
            if (dtTemp.Rows.Count > 0)
                intRow = int.Parse(dtTemp.Rows[0]["NUM"].ToString());
            return intRow;
        }

        /// <summary>
        /// 更新经销部门信息
        /// </summary>
        public void UpdateDlrDeptInfo(IDictionary<string, object> dic, DbTransaction tran)
        {
            int iRow = 0;
            StringBuilder sbSql = new StringBuilder();
            IDictionary<string, string> IdicPara;
            // A non-empty DEPT_ID updates that department, and anything else inserts a new one
            // with an ID from SYS_GUID(). Both paths set IS_DLR_DEPT to '1'.
            if (dic.ContainsKey("DEPT_ID") && dic["DEPT_ID"].ToString()!="")
            {
                //参数过滤
                IdicPara = dic.DicFilterToNew("DEPT_ID,DEPT_CODE,DEPT_NAME,CAR_BRAND_CODE,DEPT_DESC,USER_ID,IS_ENABLE", false);
                //修改
                sbSql.Append(@"UPDATE T_MDM_ORG_DEPT T
                              SET T.DEPT_CODE      = @DEPT_CODE,
                                  T.DEPT_NAME      = @DEPT_NAME,
                                  T.IS_DLR_DEPT    = '1',
                                  T.CAR_BRAND_CODE = @CAR_BRAND_CODE,
                                  T.DEPT_DESC      = @DEPT_DESC,
                                  T.MODIFIER       = @USER_ID,
                                  T.IS_ENABLE      = @IS_ENABLE
                            WHERE T.DEPT_ID = @DEPT_ID");
                // Zero rows means no department has this DEPT_ID, which is reported as a
                // ConcurrencyException.
                iRow = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), IdicPara, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                if (iRow == 0)
                {
                    //并发异常验证
                    throw new ConcurrencyException();
                }
            }
            else
            {
                //参数过滤
                IdicPara = dic.DicFilterToNew("DEPT_CODE,DEPT_NAME,CAR_BRAND_CODE,DEPT_DESC,IS_ENABLE,USER_ID", false);
                //添加
                sbSql.Append(@"INSERT INTO T_MDM_ORG_DEPT(DEPT_ID, DEPT_CODE,DEPT_NAME,IS_DLR_DEPT,CAR_BRAND_CODE,
                                    DEPT_DESC,CREATOR,MODIFIER,IS_ENABLE) VALUES
                   (SYS_GUID(), @DEPT_CODE, @DEPT_NAME, '1', @CAR_BRAND_CODE, @DEPT_DESC, @USER_ID, @USER_ID, @IS_ENABLE)");
                // USER_ID fills both CREATOR and MODIFIER on insert, while an update sets only
                // MODIFIER.
                iRow = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), IdicPara, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                if (iRow == 0)
                {
                    //并发异常验证
                    throw new ConcurrencyException();
                }
            }
        }
    }
}
