/*
 * Lists the four bonus games; GameSettings.game picks one of them.
 */
namespace BonusGames {
    public enum BonusGame {
        Puzzle,
        Memo,
        Spinner,
        CocktailRemember
    }
}
