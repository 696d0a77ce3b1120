/*
 * Holds one entry of a multiple header as a span given by start and end column, start and end row,
 * and its text. It only stores values, with no layout logic, and can be filled through the
 * five-argument constructor or through the properties.
 */
namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 多表头处理
    /// </summary>
    public class MutliHeadDef
    {

        #region 数据集
        
        private int col;    //行坐标Col
        /// <summary>
        /// Nothing checks that this end is not below Col, so callers must keep the range in order.
        /// </summary>
        private int colE;    //行坐标终止位置ColE
        private int row;    //列坐标Row
        private int rowE;    //列坐标终止位置RowE
        /// <summary>
        /// May be null, since the empty constructor leaves it unset.
        /// </summary>
        private string content; //数据

        /// <summary>
        /// 行坐标Col
        /// </summary>
        public int Col
        {
            get { return col; }
            set { col = value; }
        }
        /// <summary>
        /// 行坐标终止位置ColE
        /// </summary>
        public int ColE
        {
            get { return colE; }
            set { colE = value; }
        }
        /// <summary>
        /// 列坐标Row
        /// </summary>
        public int Row
        {
            get { return row; }
            set { row = value; }
        }
        /// <summary>
        /// 列坐标Row终止位置RowE
        /// </summary>
        public int RowE
        {
            get { return rowE; }
            set { rowE = value; }
        }
        /// <summary>
        /// 数据集
        /// </summary>
        public string Content
        {
            get { return content; }
            set { content = value; }
        }
        #endregion

        #region 多表头处理

        /// <summary>
        /// 构造内核
        /// </summary>
        public MutliHeadDef()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public MutliHeadDef(int col, int colE,int row, int rowE, string content)
        {
            // The properties store straight into the fields without checks.
            this.Col = col;
            this.ColE = colE;
            this.Row = row;
            this.RowE = rowE;
            this.Content = content;
        }
        #endregion

    }
}
