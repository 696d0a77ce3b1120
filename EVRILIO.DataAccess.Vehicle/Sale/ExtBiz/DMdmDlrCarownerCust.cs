using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Sale.ExtBiz
{
    /// <summary>
    /// DMdmDlrCarownerCust
    /// </summary>
    public class DMdmDlrCarownerCust 
    {
    }
}
