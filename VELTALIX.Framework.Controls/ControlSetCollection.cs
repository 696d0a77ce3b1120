using System.Collections.ObjectModel;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 一个控件绑定多个字段时的字段设置集合
    /// </summary>
    public class ControlSetCollection : Collection<EapControlSetting>
    {
    }
}
