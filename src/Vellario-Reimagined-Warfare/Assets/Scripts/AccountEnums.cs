/// <summary>
/// Account kinds; TYPE1 is set to 11, so TYPE1 to TYPE10 take the values 11 to 20.
/// </summary>
public enum AccountType
{
    ANONYMOUS,
    REGISTERED,
    SINA_WEIBO,//sina
    QQ,
    QQ_WEIBO,
    ND91,
    TYPE1 = 11,//multi appregist types
    TYPE2,
    TYPE3,
    TYPE4,
    TYPE5,
    TYPE6,
    TYPE7,
    TYPE8,
    TYPE9,
    TYPE10
}
