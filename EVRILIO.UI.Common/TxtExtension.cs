using System.Windows.Forms;

namespace EVRILIO.UI.Common
{
    /// <summary>
    /// 导出文件路径选择
    /// </summary>
    public static class TxtExtension
    {
        /// <summary>选择 Excel 文件的保存路径，默认文件名为 fileName；取消时返回 null</summary>
        public static string GetExcelFilePath(string fileName)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "Excel文件(*.xls)|*.xls";
                // The .xls extension is always appended, so "备件" becomes "备件.xls".
                // RestoreDirectory puts the working directory back after the dialog closes.
                dialog.FileName = fileName + ".xls";
                dialog.RestoreDirectory = true;
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
            }
        }
    }
}
