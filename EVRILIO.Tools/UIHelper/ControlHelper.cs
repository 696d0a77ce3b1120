using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace EVRILIO.Tools.UIHelper
{
    /// <summary>
    /// 控件助手类
    /// </summary>
    public class ControlHelper
    {
    }
}
