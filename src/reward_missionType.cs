/// <summary>
/// Five reward kinds: money alone, or money with sticker, fruit, glass or toople.
/// </summary>
public enum reward_missionType {
    money,
    money_sticker,
    money_fruit,
    money_glass,
    money_toople
}
