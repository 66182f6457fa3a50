/// <summary>
/// A mission's goal; nullable and neutral are one value, the mark of "no mission".
/// </summary>
public enum MissionType {
    nullable,
    neutral = nullable,
    mixed,
    drinked,
    shaked,
    added_fruit,
    added_ice,
    added_toople,
    bay_one_toople,
    bay_one_glass,
    bay_stickers,
    bay_fruits,
    watch_ads,
    play_game
}
