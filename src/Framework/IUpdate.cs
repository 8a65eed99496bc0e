/*
 * Contract for a per-frame update callback that receives a float delta time.
 */
namespace Framework
{
    public interface IUpdate
    {
        void OnUpdate(float deltaTime);
    }
}
