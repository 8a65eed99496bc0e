/*
 * Event payload naming the scene whose asynchronous load has finished.
 */
namespace Framework
{
    public class SceneLoadedEventArgs : GameEventArgs<SceneLoadedEventArgs>
    {
        public string SceneName;
    }    
}
