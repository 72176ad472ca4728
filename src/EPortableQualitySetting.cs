/// <summary>
/// Quality levels run from None (0) to VeryHigh (5), and Count is 6.
/// </summary>
public enum EPortableQualitySetting
{
    None = 0,
    Low,
    Medium,
    High,
    HighAA,
    VeryHigh,
    Count
}
