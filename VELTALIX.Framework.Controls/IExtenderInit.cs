/*
 * Contract for an attached control: Initialize with its target, then Reload or SetLocation to
 * reposition it.
 */
namespace VELTALIX.Framework.Controls
{
    using System.Windows.Forms;

    /// <summary>
    /// 扩展控件初始化接口
    /// </summary>
    public interface IExtenderInit
    {
        bool CloseTag
        { get; set; }

        void Initialize(Control control);

        void Reload();

        void SetLocation();
    }
}
