namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// Success is member zero and is therefore the default value.
    /// </summary>
    public enum ValidType
    {
        Success,
        Empty,
        Error
    }
}
