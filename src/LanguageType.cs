/// <summary>
/// 语言类型，值即TextData.lang中的下标
/// </summary>
public enum LanguageType
{
    cn = 0,
    en = 1
}
