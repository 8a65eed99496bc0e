/*
 * Abstract base requiring OnClose; EventManager uses it to clear its listeners.
 */
namespace Framework
{
    public abstract class IClose
    {
        public abstract void OnClose();
    }
}
