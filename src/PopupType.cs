/// <summary>
/// What the offer popup offers; each name is also the key of its text in Global.
/// </summary>
public enum PopupType {
    ShowAdDesc,
    MainAdd,
    MainNeed,
    SelectorBuy,
    game_bay,
    game_bay_m,
    game_bay_h,
    glass_s,
    glass_m,
    glass_h,
    stick_s,
    stick_m,
    stick_h
}
