/*
 * Contract for receivers of OnObjectRelease, which passes the released GameObject.
 */
using UnityEngine;

namespace Game
{
    public interface IObjectPool
    {
        void OnObjectRelease(GameObject obj);
    }
}
