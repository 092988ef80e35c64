/*
 * Defines one enum naming sixteen prize categories.
 */
namespace CYBERIO.Invoice;
public enum PrizeTypes
{
    /// <summary>
    /// Values run 0 to 15 in this order, so reordering renumbers them.
    /// </summary>
    Super, Special, Top, Second, Third, Fourth, Fifth, Sixth, SpcialSixth, Cloud2K, Cloud1M, Cloud500, Other, Main, DrawPosition, SixDic
}
