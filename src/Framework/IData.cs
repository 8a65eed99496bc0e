/*
 * Contract for data objects that initialise with a flag and save locally.
 */
namespace Framework
{
    public interface IData
    {
        void InitData(bool isUserData);
        void SaveDataToLocal();
    }
}
