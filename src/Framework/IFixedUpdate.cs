/*
 * Contract for a fixed-update callback that receives a float delta time.
 */
namespace Framework
{
    public interface IFixedUpdate
    {
        void OnFixedUpdate(float deltaTime);
    }

}
