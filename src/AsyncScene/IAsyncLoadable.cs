namespace AsyncScene {
    /// <summary>
    /// A scene's controller that can hold back the activation of the next scene.
    /// </summary>
    public interface IAsyncLoadable {
        bool allowSceneActivation { get; }
    }
}
