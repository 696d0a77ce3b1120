/*
 * Declares one parameterless Reset method that returns no value.
 */
namespace VELTALIX.Framework.Controls
{
    public interface IResettable
    {
        void Reset();
    }
}
