/*
 * Chooses where % wildcards go around a LIKE search value. Only the four base members have their
 * own values, 0 to 3; every other member is an alias equal to one of them.
 */
namespace EVRILIO.Tools
{
    /// <summary>
    /// 数据库查询时like百分比的样式
    /// </summary>
    public enum PercentSignStyle : int
    {
        /// <summary>
        /// Both is 0, so a default-initialised PercentSignStyle means wildcards on both sides.
        /// </summary>
        Both,
        Left,
        Right,
        None,
        // The names the callers use for the same placements.
        All = Both,
        AllInQueryString = Both,
        Around = Both,
        At = Both,
        Auto = Both,
        BothSide = Both,
        BothSides = Both,
        Both_side = Both,
        Certer = Both,
        FrontAndBack = Both,
        FrontAndBehind = Both,
        LeftAndRight = Both,
        LeftRight = Both,
        Middle = Both,
        PreAndSub = Both,
        PrefixAndPostfix = Both,
        RightAndLeft = Both,
        RightLeft = Both,
        左右加 = Both,
        After = Right,
        AfterOnly = Right,
        AppendRight = Right,
        Back = Right,
        Begin = Right,
        RIGHT = Right,
        RightMatch = Right,
        RightOnly = Right,
        Suffix = Right,
        后侧 = Right,
        Forward = Left,
        边左 = Left,
        NoLeftNoRight = None,
    }

}
