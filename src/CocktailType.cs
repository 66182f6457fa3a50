/// <summary>
/// Selects how many fruits and toppings the fruit popup spawns.
/// </summary>
public enum CocktailType {
    free,
    ads,
    coins
}
