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
        Left = (int)TextAlignEnum.LeftCenter,

        /// <summary>
        /// 居中对齐
        /// </summary>
        Center = (int)TextAlignEnum.CenterCenter,

        /// <summary>
        /// 右对齐
        /// </summary>
        Right = (int)TextAlignEnum.RightCenter,

        // 调用处的其他写法：百位 1 居左、2 居中、3 居右（取值各不相同，Left/Center/Right 的名称才不变）
        LEFT = 100,
        LeftCenter,
        MiddleLeft,
        Near,
        CENTER = 200,
        CenterCenter,
        MiddleCenter,
        RIGHT = 300,
        RightCenter,
        MiddleRight,
        More
    }
}
