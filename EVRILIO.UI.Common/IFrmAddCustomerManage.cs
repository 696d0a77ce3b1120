/*
 * Form contract that adds a settable CAR_OWNER_ID to the IFormCross members.
 */
using System.Windows.Forms;

namespace EVRILIO.UI.Common
{
    [DllName("EVRILIO.UI.MDM.Customer.CustomerManage.dll")]
    public interface IFrmAddCustomerManage: IFormCross
    {
		string CAR_OWNER_ID { get; set; }
    }
}
