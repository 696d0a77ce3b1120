/*
 * Declares an empty public class in the customer data-access namespace.
 */
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Customer
{
    public class DCarOwner
    {
    }
}
