/*
 * Event-argument contract that only requires a read-only integer Id.
 */
namespace Framework
{
    public interface IEventArgs
    {
        int Id { get; }
    }

}
