/*
 * Creates one instance per T on first access to GetInstance, using Activator with non-public
 * constructors allowed, so T can keep its constructor private.
 */
namespace Framework {
    public class XSingleton<T> where T : class {
        private static readonly object syncRoot = new object();
        protected static T _instance;

        public static T GetInstance {
            get {
                if (_instance==null) {
                    lock (syncRoot) {
                        _instance = (T) System.Activator.CreateInstance(typeof(T), true);
                    }
                }
                return _instance;
            }
        }
    }
}
