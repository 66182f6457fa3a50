namespace UI.ScriptableObjectHandler {
    /// <summary>
    /// Which side panel CheckerPopup has open.
    /// </summary>
    public enum popup_stat {
        all_close,
        fruit_openned,
        glass_openned,
        help_openned
    }

    public enum open_elemet {
        fruit,
        glass,
        help
    }
}
