/// <summary>
/// Item with a key and lock state, unlockable on demand.
/// </summary>
public interface IZaldefen {
    void UnlockNow();
    string keyString { get; }
    bool areYouLocked { get; }
}
