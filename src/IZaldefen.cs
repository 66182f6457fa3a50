/// <summary>
/// Unlockable item matched by keyString; PopFruitHandler.OnUnlock searches its children for these.
/// </summary>
public interface IZaldefen {
    void Unlock_mne_zapilil_Bystro_blyad();
    string keyString { get; }
    bool areYouLockedSUQA { get; }
}
