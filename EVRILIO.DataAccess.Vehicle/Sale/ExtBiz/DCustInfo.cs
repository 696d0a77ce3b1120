/*
 * Declares an internal class with no members, so it holds no behavior.
 */
namespace EVRILIO.DataAccess.Vehicle.Sale.ExtBiz
{
    using System.Data.Common;
    using EVRILIO.Tools;

    internal class DCustInfo
    {
    }
}
