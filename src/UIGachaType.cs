/// <summary>
/// Two gacha kinds, gold and card, with the values 0 and 1.
/// </summary>
public enum UIGachaType
{
    GoldGacha,
    CardGacha,
}
