using System;
using System.Windows.Forms;

namespace EVRILIO.UI.Common
{
    /// <summary>
    /// 穿透窗体代理
    /// </summary>
    public interface IFormCross
    {
        #region 穿体方法
        //
        // 摘要:
        //     获取或设置一个值，该值指示此窗体是否用 System.Windows.Forms.Form.ShowDialog 显示。
        //
        // 返回结果:
        //     如果该窗体作为对话框显示，则为 System.Windows.Forms.DialogResult 枚举值之
        //     一，否则为 System.Windows.Forms.DialogResult.None。
        //
        // 引发的异常:
        //   T:System.ComponentModel.InvalidEnumArgumentException:
        //     窗体不是对话框，因此分配给此属性的值不是 System.Windows.Forms.DialogResult.None。
        DialogResult DialogResult { get; set; }

        //
        // 摘要:
        //     获取或设置窗体在运行时的初始状态。
        //
        // 返回结果:
        //     System.Windows.Forms.FormWindowState 值之一。默认值为 Normal。
        //
        // 引发的异常:
        //   T:System.ArgumentOutOfRangeException:
        //     无效值已赋给 System.Windows.Forms.Form.WindowState 属性。
        FormWindowState WindowState { get; set; }
        // 摘要:
        //     关闭此窗体。
        void Close();
        
        // 摘要:
        //     释放窗体使用的资源。
        void Dispose();

        //
        // 摘要:
        //     使用指定的父对象作为窗体的所有者来显示窗体。
        //
        // 参数:
        //   owner:
        //     System.Windows.Forms.IWin32Window，表示窗体的所有者。
        void Show(IWin32Window owner);

        //
        // 摘要:
        //     显示该窗体。
        void Show();

        //
        // 摘要:
        //     将该窗体显示为模式对话框。
        //
        // 返回结果:
        //     System.Windows.Forms.DialogResult 值之一。
        //
        // 引发的异常:
        //   T:System.ArgumentException:
        //     试图使可视或启用的窗体模式显示，或窗体当前处于模式状态。
        //
        //   T:System.InvalidOperationException:
        //     当前线程并非应用程序的主线程。
        //
        //   T:System.InvalidOperationException:
        //     该窗体已被释放。
        //
        //   T:System.InvalidOperationException:
        //     试图使无所有者的窗体显示为模式或试图通过将 System.Windows.Forms.Form.TopLevel
        //     属性设置为 false 使正常顶级窗体成为子窗体。
        //
        //   T:System.NotSupportedException:
        //     试图将当前正处于模式状态下处理消息的窗体显示为模式。 更多信息请参见备注部分。
        DialogResult ShowDialog();

        //
        // 摘要:
        //     将该窗体显示为具有指定所有者的模式对话框。
        //
        // 参数:
        //   owner:
        //     System.Windows.Forms.IWin32Window，表示要拥有此窗体的模式窗口的顶级窗口。
        //
        // 返回结果:
        //     System.Windows.Forms.DialogResult 值之一。
        //
        // 引发的异常:
        //   T:System.ArgumentNullException:
        //     owner 为 null。
        //
        //   T:System.ArgumentException:
        //     试图使可视或启用的窗体模式显示，或窗体当前处于模式状态。
        //
        //   T:System.InvalidOperationException:
        //     当前线程并非应用程序的主线程。
        //
        //   T:System.InvalidOperationException:
        //     该窗体已被释放。
        //
        //   T:System.InvalidOperationException:
        //     试图使无所有者的窗体显示为模式或试图通过将 System.Windows.Forms.Form.TopLevel
        //     属性设置为 false 使正常顶级窗体成为子窗体。
        //
        //   T:System.NotSupportedException:
        //     试图将当前正处于模式状态下处理消息的窗体显示为模式。 更多信息请参见备注部分。
        DialogResult ShowDialog(IWin32Window owner);
        #endregion
    }
}
