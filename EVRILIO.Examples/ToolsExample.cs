/*
 * Runs four EVRILIO.Tools helpers in turn. A configured insert is followed by a configured query
 * with the same #EMP_ID#. A paged Oracle query uses a named bind, and a stored procedure's output
 * parameter is read back by name. Last, a PDF built in the temp folder is watermarked, then
 * reopened to list its fonts and count its text operators.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using EVRILIO.Tools;
using EVRILIO.Tools.Watermark;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace EVRILIO.Examples
{
    /// <summary>007: a configured statement, a paged query, a stored procedure, and a watermark on a small PDF.</summary>
    public static class ToolsExample
    {
        public static void Run()
        {
            // The configured statements of EVRILIO.Main/config/VELTALIX.TEC.config, their #KEY# filled from the dictionary.
            DBHelper.UpdateDataInfo(new Dictionary<string, string> { { "#EMP_ID#", "E001" }, { "#Subject#", "试驾回访" }, { "#USER_ID#", "U001" },
                { "#BEGIN_DATE#", "2026-05-04 09:00:00" }, { "#END_DATE#", "2026-05-04 10:00:00" } }, "CYVATRA/系统公共/工作日程/新增待办事宜");
            DataTable todo = DBHelper.QueryDataFromConfig("CYVATRA/系统公共/工作日程/查询待办事宜", new Dictionary<string, string> { { "#EMP_ID#", "E001" } });
            foreach (DataRow row in todo.Rows)
                Console.WriteLine("to-do of E001: " + row["SUBJECT"] + " at " + row["BEGIN_DATE"]);

            // The second page of two rows, with the totals.
            IDictionary<string, object> page = DBVairable.QueryPageDataByVairable(
                "select v.lookup_value_code, v.lookup_value_name from t_cyvatra_lookup_value v where v.lookup_type_code = :TYPE order by v.order_no",
                2, new Dictionary<string, object> { { "TYPE", "DB0001" } }, "", null, 2);
            Console.WriteLine("page 2 of " + page["TOTAL_PAGE"] + " (" + page["TOTAL_COUNT"] + " rows):");
            // ROWNO is not in the select list, so it comes from the paged query. The other columns
            // are upper case because Oracle reports unquoted names that way.
            foreach (DataRow row in ((DataTable)page[StaticConstant.DT_RESULT]).Rows)
                Console.WriteLine("  " + row["ROWNO"] + " " + row["LOOKUP_VALUE_CODE"] + " " + row["LOOKUP_VALUE_NAME"]);

            // The next document number of a form type for a dealer.
            Dictionary<string, object> code = DBVairable.CallStoredProcedure(
                "P_CYVATRA_GET_FORM_CODE-V_DLR_ID:VARCHAR2:INPUT,V_FROM_TYPE_ID:VARCHAR2:INPUT,V_RTN_VALUE:VARCHAR2:OUTPUT:100-EXECUTENONQUERY",
                new[] { "HOST", "XS", "" }, "");
            // The output parameter is read by the name given in the spec string. The value array
            // holds three entries for its three declared parameters.
            Console.WriteLine("form code: " + code["V_RTN_VALUE"]);

            // A one-page PDF, then stamped with the watermark in the font of appSettings WatermarkFont.
            string source = Path.Combine(Path.GetTempPath(), "example.pdf"), target = Path.Combine(Path.GetTempPath(), "example-watermarked.pdf");
            using (FileStream fs = new FileStream(source, FileMode.Create))
            {
                Document doc = new Document(PageSize.A4);
                PdfWriter.GetInstance(doc, fs);
                doc.Open();
                doc.Add(new Paragraph("Vehicle sale order XS0001"));
                // Close finishes the document through the writer, so the file is complete on disk
                // before the watermarker opens it below.
                doc.Close();
            }
            new PdfWatermarker(source, target, "内部资料").Generate(System.Drawing.Color.Gray, 20);
            PdfReader stamped = new PdfReader(target);
            // iTextSharp numbers pages from 1. ASCII is enough to find operator names in the
            // content stream.
            string content = Encoding.ASCII.GetString(stamped.GetPageContent(1));
            // GetAsDict returns null when a key is absent, so a page without font resources would
            // fail here. This page has the paragraph's font.
            PdfDictionary fonts = stamped.GetPageN(1).GetAsDict(PdfName.Resources).GetAsDict(PdfName.Font);
            foreach (PdfName font in fonts.Keys)
                Console.WriteLine("font on page 1: " + fonts.GetAsDict(font).Get(PdfName.Basefont));
            // Splitting on "Tj" yields one more piece than there are matches: "x Tj y Tj" splits
            // into three pieces, giving 2. The match is case-sensitive, so TJ operators are not
            // counted.
            Console.WriteLine(target + ": " + stamped.NumberOfPages + " page, " + (content.Split(new[] { "Tj" }, StringSplitOptions.None).Length - 1) + " texts shown");
            stamped.Close();
        }
    }
}
