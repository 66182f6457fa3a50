/// <summary>
/// Three ordered values, none, one and two, numbered 0 to 2.
/// </summary>
public enum TipeAddingScores {
    none,
    one,
    two
}
