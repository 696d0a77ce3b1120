/*
 * Invalid and VeryInvalid alias Error and Empty, so they compare equal.
 */
namespace VELTALIX.Framework.Controls
{
    public enum ValidType
    {
        Success,
        Empty,
        Error,
        // 调用处的其他写法：不合格式、必填为空
        Invalid = Error,
        VeryInvalid = Empty
    }
}
