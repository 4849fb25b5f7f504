/*
 * Generic MonoBehaviour singleton: each Awake stores itself as T, which Instance returns; Instance
 * is null before any Awake.
 */
namespace StartScene
{
    using UnityEngine;

    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance {
            get {
                return _instance;
            }
        }
        protected void Awake()
        {
            _instance = this as T;
        }
    }
}
