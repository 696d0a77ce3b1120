/*
 * Holds one block of grid cells as a column name plus begin and end row and column indices. It has
 * no logic: each property only reads or writes its backing field. Nothing checks that a begin
 * value is not greater than its end value, and every index starts at 0 until it is set.
 */
namespace EVRILIO.UI.Common
{
    public class mergedCells
    {
        private string _columnName;
        /// <summary>
        /// 列名
        /// </summary>
        public string columnName
        {
            get { return _columnName; }
            set { _columnName = value; }
        }

        private int _beginRow;
        /// <summary>
        /// 起始行
        /// </summary>
        public int beginRow
        {
            get { return _beginRow; }
            set { _beginRow = value; }
        }

        private int _endRow;
        /// <summary>
        /// 结束行
        /// </summary>
        public int endRow
        {
            get { return _endRow; }
            set { _endRow = value; }
        }

        private int _beginColumn;
        /// <summary>
        /// 起始列
        /// </summary>
        public int beginColumn
        {
            get { return _beginColumn; }
            set { _beginColumn = value; }
        }

        private int _endColumn;
        /// <summary>
        /// 结束列
        /// </summary>
        public int endColumn
        {
            get { return _endColumn; }
            set { _endColumn = value; }
        }
    }
}
