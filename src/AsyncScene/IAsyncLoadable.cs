namespace AsyncScene {
    /// <summary>
    /// Marks a scene's controller, which loads the next scene.
    /// </summary>
    public interface IAsyncLoadable {
    }
}
