/*
 * Saves and restores snapshots of form control values as named records in one XML file per form,
 * kept in the application's log\USER_ACTION folder. Each record is a DataTable named by the record
 * name; each row holds a control name, its value as text, the current user's ID and a timestamp,
 * all written as XML attributes. GetControlsRecords walks a control tree to fill a dictionary, and
 * SaveControlsHis writes that dictionary as a record. GetControlsHis reads every record back as a
 * summary table and a detail table, and the SetControlsRecords overloads copy values from a
 * dictionary or from detail rows back onto controls matched by name. Every method reloads the
 * whole file into a fresh DataSet, so nothing is cached between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1List;
using C1.Win.C1Input;
using VELTALIX.TEC.SysBasic;
using VELTALIX.TEC.Public.Common.ParaEntity;
using VELTALIX.Framework.Controls;

namespace EVRILIO.UI.Common.DataHisRecord
{
    /// <summary>
    /// All members are static and share no fields; each method rebuilds the file path itself, using
    /// form_name unchanged as the file name with no extension added.
    /// </summary>
    public class HisDataManage
    {
        //检查记录是否存在
        public static bool IsExistRecords(string form_name, string record_name)
        {
            // A record exists only if the file exists and ReadXml produced a table whose name
            // equals record_name.
            string fileName = AppDomain.CurrentDomain.BaseDirectory + "log\\USER_ACTION\\" + form_name;
            DataSet ds = new DataSet();
            if (File.Exists(fileName))
            {
                ds.ReadXml(fileName);

                return ds.Tables.Contains(record_name);
            }
            else
            {
                return false;
            }
        }
        //保存所有控件记录
        public static void SaveControlsHis(IDictionary<string, string> hisDic,string form_name,string record_name)
        {
            // A null or empty dictionary throws instead of writing an empty record, so every saved
            // record has at least one row.
            if (hisDic != null && hisDic.Count > 0)
            {
                string fileName = AppDomain.CurrentDomain.BaseDirectory + "log\\USER_ACTION\\" + form_name;
                DataSet ds = new DataSet();
                if (File.Exists(fileName))
                {
                    ds.ReadXml(fileName);
                }
                else
                {
                    // When the file is missing, the folder and an empty file are created and ds
                    // stays empty; the WriteXml below then fills that file.
                    Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "log\\USER_ACTION");
                    File.Create(fileName).Close();
                }
                // Dropping any table with the same name makes a save under an existing record name
                // replace that record rather than add a second one.
                if (ds.Tables.Contains(record_name)) {
                    ds.Tables.Remove(record_name);
                }
              

                DataTable dt = new DataTable();
                // Attribute mapping makes WriteXml store each row as a single element with KEY,
                // VALUE, USER_ID and DATE attributes.
                dt.Columns.Add("KEY").ColumnMapping = MappingType.Attribute;
                dt.Columns.Add("VALUE").ColumnMapping = MappingType.Attribute;
                dt.Columns.Add("USER_ID").ColumnMapping = MappingType.Attribute;
                dt.Columns.Add("DATE").ColumnMapping = MappingType.Attribute;
                dt.TableName = record_name;

               
                DataRow dr;
                foreach (KeyValuePair<string, string> keyValue in hisDic)
                {
                    dr = dt.NewRow();
                    dr["KEY"] = keyValue.Key;
                    dr["VALUE"] = keyValue.Value;
                    // Every row of one save gets the same user ID and nearly the same timestamp,
                    // which GetControlsHis relies on when it reads only the first row's DATE.
                    dr["USER_ID"] = ((User)WinUILoader.Instance.UserInfo).UserID;
                    dr["DATE"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    dt.Rows.Add(dr);
                }
                ds.Tables.Add(dt);
                // WriteXml rewrites the whole file, so records saved under other names are kept
                // only because they were loaded into ds above.
                ds.WriteXml(fileName);
              
            }
            else { throw new Exception("没有需要保存的历史记录！"); }
        }
        //删除一条历史记录
        public static bool RemoveRecord(string form_name, string record_name)
        {
            string fileName = AppDomain.CurrentDomain.BaseDirectory + "log\\USER_ACTION\\" + form_name;
            DataSet ds = new DataSet();
            if (File.Exists(fileName))
            {
                ds.ReadXml(fileName);
                // Returns false both when the file is missing and when the record is absent;
                // returns true only after the file has been rewritten without it.
                if (ds.Tables.Contains(record_name))
                {
                    ds.Tables.Remove(record_name);
                    ds.WriteXml(fileName);
                    return true;
                }
            }
            return false;
        }
        //获取所有保存过的记录（主表，细表）
        public static DataTable[] GetControlsHis(string form_name)
        {
            string fileName = AppDomain.CurrentDomain.BaseDirectory + "log\\USER_ACTION\\" + form_name;
            DataSet ds = new DataSet();
            if (File.Exists(fileName))
            {
                ds.ReadXml(fileName);
            }


            // Summary table: one row per saved record, holding the record name and the DATE of its
            // first row.
            DataTable dt1 = new DataTable();
            dt1.Columns.Add("NAME");
            dt1.Columns.Add("TIME");
            dt1.TableName = "历史记录主单";
            // Detail table: the rows of every record together, each tagged in NAME with the record
            // it came from, so callers can filter it by record.
            DataTable dt2 = new DataTable();
            dt2.Columns.Add("NAME");
            dt2.Columns.Add("KEY");
            dt2.Columns.Add("VALUE");
            dt2.Columns.Add("USER_ID");
            dt2.Columns.Add("DATE");
            dt2.TableName = "历史记录明细";
            if (ds.Tables.Count > 0)
            {
                DataRow dr1;
                foreach (DataTable dt in ds.Tables)
                {
                    dr1 = dt1.NewRow();
                    dr1["Name"] = dt.TableName;
                    dr1["Time"] = dt.Rows[0]["DATE"].ToString();
                    dt1.Rows.Add(dr1);

                    // The added column tags each loaded row with its table name before Merge
                    // copies the rows into dt2, which matches columns by name.
                    dt.Columns.Add("Name");
                    foreach (DataRow dr2 in dt.Rows)
                    {
                        dr2["Name"] = dt.TableName;
                    }
                    dt2.Merge(dt);
                }
            }
            // Index 0 is the summary and index 1 the detail; if the file is missing, both come
            // back empty but with their columns defined.
            return new DataTable[] { dt1, dt2 };
        }
        //页面单记录
        public static void GetControlsRecords(IDictionary<string, string> idic, Control control)
        {
            // Walks the tree depth first and matches controls by the exact runtime class name, so
            // a subclass with a different name is not recorded.
            foreach (Control c in control.Controls)
            {
                if (c.GetType().Name == "LYTextBox")
                {
                    LYTextBox tb = (LYTextBox)c;
                    // Blank or whitespace-only text is skipped. The key is the control's Name, so
                    // a later control with the same name overwrites an earlier entry.
                    if (tb.Text.Trim() != "")
                        idic[tb.Name] = tb.Text;
                }
                if (c.GetType().Name == "LYTextBox2")
                {
                    LYTextBox2 tb = (LYTextBox2)c;
                    if (tb.Text.Trim() != "")
                        idic[tb.Name] = tb.Text;
                }
                else if (c.GetType().Name == "LYCombox")
                {
                    LYCombox cb = (LYCombox)c;
                    if (cb.Text.Trim() != "")
                        idic[cb.Name] = cb.Text + "," + (cb.SelectedValue == null ? "" : cb.SelectedValue.ToString());
                }
                else if (c.GetType().Name == "LYCheckBox")
                {
                    LYCheckBox ch = (LYCheckBox)c;
                    // Check state is always recorded, even when unchecked, as "True" or "False",
                    // the form bool.Parse reads back.
                    idic[ch.Name] = ch.Checked.ToString();
                }
                else if (c.GetType().Name == "LYDateEdit")
                {
                    LYDateEdit de = (LYDateEdit)c;
                    // The date is stored as Value's ToString text and is skipped when that text is
                    // empty.
                    if (de.Value.ToString() != "")
                        idic[de.Name] = de.Value.ToString();
                }
                else if (c.GetType().Name == "LYDateTimePicker")
                {
                    LYDateTimePicker dt = (LYDateTimePicker)c;
                    if (dt.Value.ToString() != "")
                        idic[dt.Name] = dt.Value.ToString();
                }
                else if (c.GetType().Name == "LYSelectWindow")
                {
                    LYSelectWindow sw = (LYSelectWindow)c;
                    if (sw.Text.ToString() != "")
                        idic[sw.Name] = sw.Text+","+(sw.Value == null ? "" : sw.Value.ToString());
                }
                else if (c.GetType().Name == "LYRadioButton")
                {
                    LYRadioButton Ra = (LYRadioButton)c;
                    idic[Ra.Name] = Ra.Checked.ToString();
                }
                // Recurses into every child, including controls already matched above, so values
                // inside nested containers are collected too.
                GetControlsRecords(idic, c);
            }
        }
        /// <summary>
        /// Only controls whose Name is a key in the dictionary are changed; all others keep their
        /// current values.
        /// </summary>
        public static void SetControlsRecords(IDictionary<string, string> idic, Control control)
        {
            foreach (Control c in control.Controls)
            {
                if (idic.ContainsKey(c.Name))
                {
                    if (c.GetType().Name == "LYTextBox")
                    {
                        LYTextBox tb = (LYTextBox)c;
                        tb.Text = idic[tb.Name];
                    }
                    if (c.GetType().Name == "LYTextBox2")
                    {
                        LYTextBox2 tb = (LYTextBox2)c;
                        tb.Text = idic[tb.Name];
                    }
                    else if (c.GetType().Name == "LYCombox")
                    {
                        LYCombox cb = (LYCombox)c;
                        // Reads the "text,value" layout written by GetControlsRecords: part 0 goes
                        // to the display text and part 1 to the selected value.
                        string[] texts = idic[cb.Name].Split(',');
                        cb.Text = texts[0];
                        cb.SelectedValue = texts[1];
                    }
                    else if (c.GetType().Name == "LYCheckBox")
                    {
                        LYCheckBox ch = (LYCheckBox)c;
                        ch.Checked = bool.Parse(idic[ch.Name]);
                    }
                    else if (c.GetType().Name == "LYDateEdit")
                    {
                        LYDateEdit de = (LYDateEdit)c;
                        // An empty stored string clears the date to null instead of assigning it.
                        if (idic[de.Name] != "")
                            de.Value = idic[de.Name];
                        else
                            de.Value = null;
                       
                    }
                    else if (c.GetType().Name == "LYDateTimePicker")
                    {
                        LYDateTimePicker dt = (LYDateTimePicker)c;
                        if (idic[dt.Name] != "")
                            dt.Value = idic[dt.Name];
                        else
                            dt.Value = null;
                      
                    }
                    else if (c.GetType().Name == "LYSelectWindow")
                    {
                        LYSelectWindow sw = (LYSelectWindow)c;
                        string[] texts = idic[sw.Name].Split(',');
                        sw.Text= texts[0];
                        sw.Value = texts[1];
                    }
                    else if (c.GetType().Name == "LYRadioButton")
                    {
                        LYRadioButton Ra = (LYRadioButton)c;
                        Ra.Checked = bool.Parse(idic[Ra.Name]);
                    }
                }
                SetControlsRecords(idic, c);
            }
        }
        /// <summary>
        /// Same restore as the dictionary overload, but values come from rows with KEY and VALUE
        /// columns, such as the rows of one saved record.
        /// </summary>
        public static void SetControlsRecords(DataTable dt,Control control) {
            foreach (Control c in control.Controls)
            {
                // Single quotes in the control name are doubled to escape them inside the filter
                // expression; when several rows match, only the first is used.
                DataRow[] drs = dt.Select("KEY='"+c.Name.Replace("'", "''")+"'");
                if (drs.Length > 0)
                {
                    string value = drs[0]["VALUE"].ToString();
                    if (c.GetType().Name == "LYTextBox")
                    {
                        LYTextBox tb = (LYTextBox)c;
                        tb.Text = value;
                    }
                    else if (c.GetType().Name == "LYTextBox2")
                    {
                        LYTextBox2 tb = (LYTextBox2)c;
                        tb.Text = value;
                    }
                    else if (c.GetType().Name == "LYCombox")
                    {
                        LYCombox cb = (LYCombox)c;
                        string[] texts = value.Split(',');
                        cb.Text = texts[0];
                        cb.SelectedValue = texts[1];
                    }
                    else if (c.GetType().Name == "LYCheckBox")
                    {
                        LYCheckBox ch = (LYCheckBox)c;
                        ch.Checked = bool.Parse(value);
                    }
                    else if (c.GetType().Name == "LYDateEdit")
                    {
                        LYDateEdit de = (LYDateEdit)c;
                        if (value != "")
                            de.Value = value;
                        else
                            de.Value = null;

                    }
                    else if (c.GetType().Name == "LYDateTimePicker")
                    {
                        LYDateTimePicker dtp = (LYDateTimePicker)c;
                        if (value != "")
                            dtp.Value = value;
                        else
                            dtp.Value = null;

                    }
                    else if (c.GetType().Name == "LYSelectWindow")
                    {
                        LYSelectWindow sw = (LYSelectWindow)c;
                        string[] texts = value.Split(',');
                        sw.Text = texts[0];
                        sw.Value = texts[1];
                    }
                    else if (c.GetType().Name == "LYRadioButton")
                    {
                        LYRadioButton Ra = (LYRadioButton)c;
                        Ra.Checked = bool.Parse(value);
                    }
                }
                // Recurses so that controls inside containers are restored as well.
                SetControlsRecords( dt, c);
            }
        }
    }
}
