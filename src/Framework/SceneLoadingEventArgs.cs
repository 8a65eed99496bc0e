/*
 * Event payload with a loading scene's name and its current progress.
 */
namespace Framework
{
    public class SceneLoadingEventArgs : GameEventArgs<SceneLoadingEventArgs>
    {
        public string SceneName;
        public float Progress;
    }
}
