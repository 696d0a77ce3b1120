/*
 * Lists six alignment values that mix edges and centres on both axes.
 */
namespace VELTALIX.Framework.Controls
{
    public enum TextAlign
    {
        Left,
        Top,
        Right,
        Bottom,
        HorizontalCenter,
        VerticalCenter
    }
}
