/// <summary>
/// Price tier of a purchasable item; Global.GetPriceForType maps it to coins.
/// </summary>
public enum coastType {
    none,
    drink,
    fruit,
    fruitMedium,
    fruitHard,
    glass_s_c,
    glass_m_c,
    glass_h_c
}
