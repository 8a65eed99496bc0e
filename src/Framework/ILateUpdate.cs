/*
 * Contract for a late-update callback that receives a float delta time.
 */
namespace Framework
{
    public interface ILateUpdate
    {
        void OnLateUpdate(float deltaTime);
    }
}
