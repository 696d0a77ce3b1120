namespace EVRILIO.UI.Common
{
    /// <summary>
    /// 菜单类型：值为类型代码在 FrmMenuSelectWindow.menu_Type_Code 中的位置，顺序与之相同
    /// </summary>
    public enum Menu_Type
    {
        R,
        M,
        F,
        CF,
        L,
        P,
        CP,
        SF,
        CSF,
        MD
    }

    /// <summary>
    /// 菜单树节点图标的序号（0 根与一级节点、1 菜单为调用处直接写的序号）
    /// </summary>
    public enum PurviewTreeNodeImage
    {
        icon_form = 2,
        icon_page = 3
    }
}
