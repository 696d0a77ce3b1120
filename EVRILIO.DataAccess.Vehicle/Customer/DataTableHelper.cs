/*
 * Turns delimited strings or a dictionary into DataTables whose columns are created without a
 * type, so every cell holds text. BuildDatatableStructure takes its column names from a comma list
 * and its rows from a '$'-separated list, and fills each row's cells by position. The two
 * BuildComboxDataSource overloads always produce the same two columns, Name and Value, with one
 * row per name or per dictionary entry. The methods share no state and can be called in any order.
 */
using System;
using System.Collections.Generic;

using System.Data;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Customer
{
    /// <summary>
    /// DataTable的创建
    /// </summary>
    public class DataTableHelper
    {
        /// <summary>
        /// 根据输入构建Datatable
        /// </summary>
        /// <param name="strColumns">列头名称</param>
        /// <param name="strDatas">数据</param>
        /// <returns>返回构建后的Datatable</returns>
        public DataTable BuildDatatableStructure(string strColumns, string strDatas)
        {
            // Column names are taken as split, with no trimming. A repeated name makes Columns.Add
            // throw a DuplicateNameException.
            string[] arryColumns = strColumns.Split(',');
            DataTable dt = new DataTable();
            DataColumn dc;
            for (int i = 0; i < arryColumns.Length; i++)
            {
                dc = new DataColumn(arryColumns[i]);
                dt.Columns.Add(dc);
            }
            // An empty strDatas returns the table with its columns and no rows. A null strDatas
            // throws at this check.
            if (strDatas.Length > 0)
            {
                string[] arryData = strDatas.Split('$');

                for (int i = 0; i < arryData.Length; i++)
                {
                    DataRow dataRow = dt.NewRow();
                    // With columns "X,Y", the data "A,B$C,D" gives the rows (A,B) and (C,D). A row
                    // with fewer values leaves its trailing cells empty. A row with more values
                    // than there are columns throws at dataRow[m].
                    string[] arryDatas = arryData[i].Split(',');
                    for (int m = 0; m < arryDatas.Length; m++)
                    {
                        dataRow[m] = arryDatas[m];
                    }
                    dt.Rows.Add(dataRow);
                }
            }
            return dt;
        }

        /// <summary>
        /// 根据输入构建数据源
        /// </summary>
        /// <param name="strNames">用逗号隔开的名字</param>
        /// <returns>返回构建的数据源</returns>
        public DataTable BuildComboxDataSource(string strNames)
        {
            DataTable dt = new DataTable();
             DataColumn dc = new DataColumn("Name");
             dt.Columns.Add(dc);
             dc = new DataColumn("Value");
             dt.Columns.Add(dc);
            DataRow dr;

            // Name and Value get the same text, so "A,B" gives the rows (A,A) and (B,B). An empty
            // string still yields one row whose Name and Value are both empty.
            string[] strNameArry = strNames.Split(',');
            for (int i = 0; i < strNameArry.Length; i++)
            {
                dr = dt.NewRow();
                dr["Name"] = strNameArry[i];
                dr["Value"] = strNameArry[i];
                dt.Rows.Add(dr);
            }

            return dt;
        }

        /// <summary>
        /// 根据键值对集合构建数据源
        /// </summary>
        /// <param name="dic">键值对集合</param>
        /// <returns>构建的数据源</returns>
        public DataTable BuildComboxDataSource(IDictionary<string, string> dic)
        {
            DataTable dt = new DataTable();
            DataColumn dc;
            dc = new DataColumn("Name");
            dt.Columns.Add(dc);
            dc = new DataColumn("Value");
            dt.Columns.Add(dc);
            DataRow dr;
            // Rows are added in the order the dictionary enumerates its keys.
            foreach (string key in dic.Keys)
            {
                dr = dt.NewRow();
                dr["Name"] = key;
                dr["Value"] = dic[key];
                dt.Rows.Add(dr);
            }
            return dt;
        }
    }
}
