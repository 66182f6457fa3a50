/*
 * Holds game-wide constants and state in static members: the persisted coin balance, shop item
 * prices, and a table of English and Russian UI strings keyed by name. The balance lives in
 * PlayerPrefs, and every write is announced through the score event first. GetPriceForType turns a
 * coastType into one of the price constants. The static constructor also bakes those constants
 * into the purchase prompts it puts in LocalizationDict, so those prompts show the compiled-in
 * values and no later state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Global
{
    /// <summary>
    /// Maps a string key to the en and ru text of one entry. It is filled once by the static
    /// constructor; readonly fixes only the reference, so the dictionary's entries could still be
    /// changed.
    /// </summary>
    public static readonly Dictionary<string, Localizations.Localization.StrFormat> LocalizationDict;

    /// <summary>
    /// Coin amount quoted in the MainAdd and MainNeed prompts below. The watch_ads texts write the
    /// same amount literally and do not read this constant.
    /// </summary>
    public const double popMoneyCoins = 50;

    /// <summary>
    /// Raised with the new value on every assignment to Scores, before that value is written to
    /// PlayerPrefs.
    /// </summary>
    public static event Action<double> score;
    /// <summary>
    /// Coin balance, stored as an int under the Scores key in PlayerPrefs and exposed as a double.
    /// </summary>
    public static double Scores
    {

        get
        {
            // An unset key yields 888, so a fresh install starts at 888.
            return Convert.ToDouble(PlayerPrefs.GetInt("Scores", 888));
        }
        set
        {

            // Subscribers run before the write below, so a handler that reads Scores during the
            // callback still gets the previous balance.
            if (score != null)
                score.Invoke(value);

            // Convert.ToInt32 rounds to the nearest integer with ties to even: 12.5 becomes 12 and
            // 13.5 becomes 14. It throws OverflowException outside the int range, and by then
            // subscribers have already been told of the value.
            PlayerPrefs.SetInt("Scores", Convert.ToInt32(value));
        }
    }


    /// <summary>
    /// Price of a drink; it is returned for coastType.drink and quoted in the SelectorBuy prompt.
    /// </summary>
    public const double DrinkCoast = 50;

    /// <summary>
    /// Additive prices by tier, each quoted in the matching game_bay, game_bay_m or game_bay_h
    /// prompt.
    /// </summary>
    public const double fruitCoast = 20;
    public const double fruitCoastMedium = 25;
    public const double fruitCoastHard = 30;

    /// <summary>
    /// Glass prices by tier. The sticker prompts stick_s, stick_m and stick_h quote these same
    /// three values.
    /// </summary>
    public const double glass_s_coast = 20;
    public const double glass_m_cost = 25;
    public const double glass_h_coast = 30;

    /// <summary>
    /// Looks up the price constant for an item category. coastType.none and any value without a
    /// case, such as an out-of-range cast, give 0. Example: coastType.fruitMedium returns 25.
    /// </summary>
    public static double GetPriceForType(coastType type_)
    {
        switch (type_)
        {
            case coastType.drink:
                return DrinkCoast;
            case coastType.fruit:
                return fruitCoast;
            case coastType.none:
                return 0;
            case coastType.fruitMedium:
                return fruitCoastMedium;
            case coastType.fruitHard:
                return fruitCoastHard;
            case coastType.glass_s_c:
                return glass_s_coast;
            case coastType.glass_m_c:
                return glass_m_cost;
            case coastType.glass_h_c:
                return glass_h_coast;
            default:
                return 0;
        }
    }
    /// <summary>
    /// Builds the localization table into a local dictionary and publishes it to LocalizationDict
    /// only at the end. Dictionary.Add throws on a repeated key, so a duplicate anywhere here makes
    /// type initialization fail, and every later access to Global throws
    /// TypeInitializationException.
    /// </summary>
    static Global()
    {
        var tmp = new Dictionary<string, Localizations.Localization.StrFormat>();

        // Enum keys become their member names through ToString, so a PopupType member whose name
        // matches one of the string keys here would collide.
        tmp.Add(PopupType.ShowAdDesc.ToString(), new Localizations.Localization.StrFormat()
        {
            en = "Open new element for viewing ads?",
            ru = "Открыть новый элемент после просмотра рекламы?",
        });

        tmp.Add("yes", new Localizations.Localization.StrFormat()
        {
            en = "Yes",
            ru = "Да",
        });

        tmp.Add("ad_error", new Localizations.Localization.StrFormat()
        {
            en = "Failed to load the video. Check internet connection",
            ru = "Ошибка при загрузке видео. Проверьте интернет соединение",
        });

        tmp.Add("policy", new Localizations.Localization.StrFormat()
        {
            en = "Privacy Policy",
            ru = "Политика Конфиденциальности",
        });

        tmp.Add("license", new Localizations.Localization.StrFormat()
        {
            en = "Sound License",
            ru = "Звуковая Лицензия",
        });
        tmp.Add("share", new Localizations.Localization.StrFormat()
        {
            en = "Share",
            ru = "Поделиться",
        });

        tmp.Add("appName", new Localizations.Localization.StrFormat()
        {
            en = "Drink Cocktail Real Sim ",
            ru = "Drink Cocktail Real Sim ",
        });


        #region MainPanel

        // string.Format fills in the amount now. With popMoneyCoins at 50, the English text
        // becomes Viewing ads for 50 coins? and keeps no placeholder afterwards.
        tmp.Add(PopupType.MainAdd.ToString(),
            new Localizations.Localization.StrFormat()
            {
                en = string.Format("Viewing ads for {0} coins?", popMoneyCoins),
                ru = string.Format("Посмотреть рекламу за {0} монет?", popMoneyCoins)
            });

        tmp.Add(PopupType.MainNeed.ToString(),
            new Localizations.Localization.StrFormat()
            {
                en = string.Format("You don't have enough coins. Viewing ads for {0} coins?", popMoneyCoins),
                ru = string.Format("Не хватает монет. Посмотреть рекламу за {0} монет?", popMoneyCoins)
            });

        // Same pattern with DrinkCoast, giving The drink cost 50 coins. Buy?
        tmp.Add(PopupType.SelectorBuy.ToString(),
            new Localizations.Localization.StrFormat()
            {
                en = string.Format("The drink cost {0} coins. Buy?", Global.DrinkCoast),
                ru = string.Format("Напиток стоит {0} монет. Купить?", Global.DrinkCoast)
            });
        // Interpolated strings are also resolved here, so game_bay reads The additive cost 20
        // coins. Buy? A whole-valued double prints without a decimal part.
        tmp.Add("game_bay",
            new Localizations.Localization.StrFormat()
            {
                en = $"The additive cost {fruitCoast} coins. Buy?",
                ru = $"Добавка стоит {fruitCoast} монет. Купить?",
            });
        tmp.Add("game_bay_m",
            new Localizations.Localization.StrFormat()
            {
                en = $"The additive cost {fruitCoastMedium} coins. Buy?",
                ru = $"Добавка стоит {fruitCoastMedium} монет. Купить?",
            });
        tmp.Add("game_bay_h",
            new Localizations.Localization.StrFormat()
            {
                en = $"The additive cost {fruitCoastHard} coins. Buy?",
                ru = $"Добавка стоит {fruitCoastHard} монет. Купить?",
            });
        tmp.Add("glass_s",
            new Localizations.Localization.StrFormat()
            {
                en = $"The glass cost {glass_s_coast} coins. Buy?",
                ru = $"Бокал стоит {glass_s_coast} монет. Купить?",
            });
        tmp.Add("glass_m",
            new Localizations.Localization.StrFormat()
            {
                en = $"The glass cost {glass_m_cost} coins. Buy?",
                ru = $"Бокал стоит {glass_m_cost} монет. Купить?",
            });
        tmp.Add("glass_h",
            new Localizations.Localization.StrFormat()
            {
                en = $"The glass cost {glass_h_coast} coins. Buy?",
                ru = $"Бокал стоит {glass_h_coast} монет. Купить?",
            });
        // Sticker prompts reuse the glass price constants, so changing a glass price also changes
        // the quoted sticker price.
        tmp.Add("stick_s",
            new Localizations.Localization.StrFormat()
            {
                en = $"The sticker cost {glass_s_coast} coins. Buy?",
                ru = $"Стикер стоит {glass_s_coast} монет. Купить?",
            });
        tmp.Add("stick_m",
            new Localizations.Localization.StrFormat()
            {
                en = $"The sticker cost {glass_m_cost} coins. Buy?",
                ru = $"Стикер стоит {glass_m_cost} монет. Купить?",
            });
        tmp.Add("stick_h",
            new Localizations.Localization.StrFormat()
            {
                en = $"The sticker cost {glass_h_coast} coins. Buy?",
                ru = $"Стикер стоит {glass_h_coast} монет. Купить?",
            });
        // Plain message with nothing inserted; the $ prefix has nothing to interpolate.
        tmp.Add("stickerErr",
            new Localizations.Localization.StrFormat()
            {
                en = $"You can not add sticker, the glass is not selected!",
                ru = $"Нельзя добавить стикер, не выбран стакан!",
            });

        #endregion



        #region Missions

        // Texts from here on that contain {0} keep the placeholder, so a count can be inserted
        // later with a format call.
        tmp.Add("errFruits", new Localizations.Localization.StrFormat()
        {
            en = $"Your cocktail is full",
            ru = $"Ваш коктейль переполнен",
        });

        // Mission texts come in triples. The bare key, key2 and key3 hold the Russian noun forms
        // used after one, a few and many items (коктейль, коктейля, коктейлей), while English only
        // switches between singular and plural.
        tmp.Add("mixed", new Localizations.Localization.StrFormat()
        {
            en = "Blend {0} cocktail",
            ru = "Смешать {0} коктейль",
        });
        tmp.Add("mixed2", new Localizations.Localization.StrFormat()
        {
            en = "Blend {0} cocktails",
            ru = "Смешать {0} коктейля",
        });
        tmp.Add("mixed3", new Localizations.Localization.StrFormat()
        {
            en = "Blend {0} cocktails",
            ru = "Смешать {0} коктейлей",
        });

        tmp.Add("drinked", new Localizations.Localization.StrFormat()
        {
            en = "Drink {0} cocktail",
            ru = "Выпить {0} коктейль",
        });
        tmp.Add("drinked2", new Localizations.Localization.StrFormat()
        {
            en = "Drink {0} cocktails",
            ru = "Выпить {0} коктейля",
        });
        tmp.Add("drinked3", new Localizations.Localization.StrFormat()
        {
            en = "Drink {0} cocktails",
            ru = "Выпить {0} коктейлей",
        });

        tmp.Add("shaked",
            new Localizations.Localization.StrFormat()
            {
                en = "Shake {0} cocktail",
                ru = "Взболтать {0} коктейль",
            });
        tmp.Add("shaked2",
            new Localizations.Localization.StrFormat()
            {
                en = "Shake {0} cocktails",
                ru = "Взболтать {0} коктейля",
            });
        tmp.Add("shaked3",
            new Localizations.Localization.StrFormat()
            {
                en = "Shake {0} cocktails",
                ru = "Взболтать {0} коктейлей",
            });

        tmp.Add("added_fruit",
            new Localizations.Localization.StrFormat()
            {
                en = "Add {0} fruit",
                ru = "Добавить {0} фрукт",
            });
        tmp.Add("added_fruit2",
            new Localizations.Localization.StrFormat()
            {
                en = "Add {0} fruits",
                ru = "Добавить {0} фрукта",
            });
        tmp.Add("added_fruit3",
            new Localizations.Localization.StrFormat()
            {
                en = "Add {0} fruits",
                ru = "Добавить {0} фруктов",
            });

        tmp.Add("added_ice",
            new Localizations.Localization.StrFormat()
            {
                en = "Add {0} ice",
                ru = "Добавить {0} льдинку",
            });
        tmp.Add("added_ice2",
            new Localizations.Localization.StrFormat()
            {
                en = "Add {0} ice",
                ru = "Добавить {0} льдинки",
            });
        tmp.Add("added_ice3",
            new Localizations.Localization.StrFormat()
            {
                en = "Add {0} ice",
                ru = "Добавить {0} льдинок",
            });

        tmp.Add("added_toople",
            new Localizations.Localization.StrFormat()
            {
                en = "Add {0} tubule",
                ru = "Добавить {0} трубочку",
            });
        tmp.Add("added_toople2",
            new Localizations.Localization.StrFormat()
            {
                en = "Add {0} tubules",
                ru = "Добавить {0} трубочки",
            });
        tmp.Add("added_toople3",
            new Localizations.Localization.StrFormat()
            {
                en = "Add {0} tubules",
                ru = "Добавить {0} трубочек",
            });

        // In this triple and the glass triple below, all three variants are identical, so the text
        // is the same whichever variant is chosen.
        tmp.Add("bay_one_toople",
            new Localizations.Localization.StrFormat()
            {
                en = "Buy {0} tubule",
                ru = "Купить {0} трубочку",
            });
        tmp.Add("bay_one_toople2",
            new Localizations.Localization.StrFormat()
            {
                en = "Buy {0} tubule",
                ru = "Купить {0} трубочку",
            });
        tmp.Add("bay_one_toople3",
            new Localizations.Localization.StrFormat()
            {
                en = "Buy {0} tubule",
                ru = "Купить {0} трубочку",
            });

        tmp.Add("bay_one_glass",
            new Localizations.Localization.StrFormat()
            {
                en = "Buy {0} glass",
                ru = "Купить {0} бокал",
            });
        tmp.Add("bay_one_glass2",
            new Localizations.Localization.StrFormat()
            {
                en = "Buy {0} glass",
                ru = "Купить {0} бокал",
            });
        tmp.Add("bay_one_glass3",
            new Localizations.Localization.StrFormat()
            {
                en = "Buy {0} glass",
                ru = "Купить {0} бокал",
            });
        tmp.Add("bay_stickers",
            new Localizations.Localization.StrFormat()
            {
                en = "Buy {0} sticker on the glass",
                ru = "Купить {0} стикер на бокал",
            });
        tmp.Add("bay_stickers2",
            new Localizations.Localization.StrFormat()
            {
                en = "Buy {0} stickers on the glass",
                ru = "Купить {0} стикера на бокал",
            });
        tmp.Add("bay_stickers3",
            new Localizations.Localization.StrFormat()
            {
                en = "Buy {0} stickers on the glass",
                ru = "Купить {0} стикеров на бокал",
            });

        tmp.Add("bay_fruits",
            new Localizations.Localization.StrFormat() { en = "Buy {0} fruit", ru = "Купить {0} фрукт", });
        tmp.Add("bay_fruits2",
            new Localizations.Localization.StrFormat() { en = "Buy {0} fruits", ru = "Купить {0} фрукта", });
        tmp.Add("bay_fruits3",
            new Localizations.Localization.StrFormat() { en = "Buy {0} fruits", ru = "Купить {0} фруктов", });

        // The reward amount is written into the text rather than taken from popMoneyCoins, and all
        // three variants match.
        tmp.Add("watch_ads",
            new Localizations.Localization.StrFormat()
            { en = "View video ads and get 50 coins", ru = "Посмотреть видео рекламу и получить 50 монет", });
        tmp.Add("watch_ads2",
            new Localizations.Localization.StrFormat()
            { en = "View video ads and get 50 coins", ru = "Посмотреть видео рекламу и получить 50 монет", });
        tmp.Add("watch_ads3",
            new Localizations.Localization.StrFormat()
            { en = "View video ads and get 50 coins", ru = "Посмотреть видео рекламу и получить 50 монет", });

        tmp.Add("Not_complited_mission",
            new Localizations.Localization.StrFormat()
            { en = "No missions completed", ru = "Нет выполненных миссий", });
        tmp.Add("eny_complited_missions",
            new Localizations.Localization.StrFormat()
            { en = "All missions completed!", ru = "Все миссии выполнены!", });
        // Labels with no placeholder; remain ends with a space so a value can follow directly.
        tmp.Add("reward", new Localizations.Localization.StrFormat() { en = "Reward:", ru = "Награда:", });
        tmp.Add("remain", new Localizations.Localization.StrFormat() { en = "Left: ", ru = "Осталось: ", });


        #endregion


        #region BonusGame

        // Bonus game labels, each a single entry without plural variants.
        tmp.Add("shake", new Localizations.Localization.StrFormat() { en = "Shake!", ru = "Потряси!", });
        tmp.Add("spin_me", new Localizations.Localization.StrFormat() { en = "SPIN ME!", ru = "РАСКРУТИ!", });
        tmp.Add("bonus_game", new Localizations.Localization.StrFormat() { en = "BONUS GAME", ru = "БОНУСНАЯ ИГРА", });
        tmp.Add("play_now", new Localizations.Localization.StrFormat() { en = "PLAY NOW", ru = "ИГРАТЬ СЕЙЧАС", });
        tmp.Add("later", new Localizations.Localization.StrFormat() { en = "LATER", ru = "ПОЗЖЕ", });
        tmp.Add("time", new Localizations.Localization.StrFormat() { en = "TIME", ru = "ВРЕМЯ", });
        tmp.Add("attempt", new Localizations.Localization.StrFormat() { en = "ATTEMPT", ru = "ПОПЫТОК", });
        tmp.Add("bonus", new Localizations.Localization.StrFormat() { en = "BONUS", ru = "БОНУС", });
        tmp.Add("speed", new Localizations.Localization.StrFormat() { en = "SPEED", ru = "СКОРОСТЬ", });

        // Concatenating an enum with a string uses its member name, so these keys are play_game,
        // play_game2 and play_game3, following the same plural triple scheme as above.
        tmp.Add(MissionType.play_game + "", new Localizations.Localization.StrFormat()
        {
            en = "Win {0} game",
            ru = "Выиграть {0} игру",
        });
        tmp.Add(MissionType.play_game + "2", new Localizations.Localization.StrFormat()
        {
            en = "Win {0} games",
            ru = "Выиграть {0} игры",
        });
        tmp.Add(MissionType.play_game + "3", new Localizations.Localization.StrFormat()
        {
            en = "Win {0} games",
            ru = "Выиграть {0} игр",
        });
        #endregion





        // Assigned last, so LocalizationDict never refers to a partly filled table.
        LocalizationDict = tmp;
    }
}
