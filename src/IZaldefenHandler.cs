/// <summary>
/// Receives a key; PopFruitHandler uses it to unlock matching items.
/// </summary>
public interface IZaldefenHandler {
    void OnUnlock(string key);
}
