using EVRILIO.Tools;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.BaseData.OcfRule
{
    /// <summary>
    /// O单与O3计划查询数据层
    /// </summary>
    public class DNO3PlanAndOrderView
    {
    }
}
