/*
 * Gives each event argument type an Id from its type parameter's hash code, matching
 * EventManager's keys.
 */
namespace Framework
{
    public abstract class GameEventArgs<T> : IEventArgs where T : IEventArgs
    {
        public int Id => typeof(T).GetHashCode();
    }

}
