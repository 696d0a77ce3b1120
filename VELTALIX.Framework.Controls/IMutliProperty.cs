/*
 * Declares reading and writing boolean properties addressed by name string.
 */
namespace VELTALIX.Framework.Controls
{
    public interface IMutliProperty
    {
        void SetPropertyValue(string propertyName, bool value);

        bool GetPropertyValue(string propertyName);
    }
}
