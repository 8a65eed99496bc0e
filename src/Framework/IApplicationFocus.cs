/*
 * Contract for objects told when the application gains or loses focus.
 */
namespace Framework
{
    public interface IApplicationFocus
    {
        void OnApplicationFocus(bool focus);
    }
}
