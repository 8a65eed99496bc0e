/*
 * Gives each ScriptableObject type one shared instance, loaded on first access from the Resources
 * folder or created empty when no asset is found.
 */
using UnityEngine;

namespace Framework
{
    public abstract class XSingletonSO<T> : ScriptableObject where T : ScriptableObject
    {
        private static readonly object syncRoot = new object();
        private static string path = "Configs/";

        protected static volatile T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (syncRoot)
                    {
                        // Uses the second dot-separated part of the full type name, so
                        // "Config.FruitConfig" loads "Configs/FruitConfig"; a type with no
                        // namespace has no second part and this index throws.
                        var name = typeof(T).ToString().Split('.')[1];
                        _instance = Resources.Load(path + name) as T;
                        if (_instance == null)
                        {
                            _instance = CreateInstance<T>();
                        }
                    }
                }

                return _instance;
            }
        }

        public static bool IsExistInstance()
        {
            return _instance != null;
        }
    }
}
