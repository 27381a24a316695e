/// <summary>
/// Kinds of progress the op events count.
/// </summary>
public enum OpEventDefine
{
    COUNT_MISSION,
    COUNT_LEVEL,
    ACC_DIST,
    TOP_DIST,
    COUNT_CLASSIC,
    TOP_CLASSIC,
    BUY_CARD,
    UPG_CARD,
    ACC_CHARGE,
    FIRST_CHARGE,
    CHECK_IN,
    MONTH_CARD
}
