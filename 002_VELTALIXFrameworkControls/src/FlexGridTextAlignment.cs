namespace VELTALIX.Framework.Controls
{
    using C1.Win.C1FlexGrid;

    /// <summary>
    /// Grid对齐方式，目前先支持这三种对齐方式
    /// </summary>
    public enum FlexGridTextAlignment
    {
        /// <summary>
        /// 左对齐
        /// </summary>
        Left = TextAlignEnum.LeftCenter,

        /// <summary>
        /// 居中对齐
        /// </summary>
        Center = TextAlignEnum.CenterCenter,

        /// <summary>
        /// 右对齐
        /// </summary>
        Right = TextAlignEnum.RightCenter
    }
}
