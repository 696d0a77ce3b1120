/*
 * Declares an internal class in the CAP report namespace with no members.
 */
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;


namespace EVRILIO.DataAccess.Vehicle.Report.CAP
{
    class DDefeatedReason
    {
    }
}
