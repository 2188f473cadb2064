/*
 * Singleton that lives across scene loads. The first instance is kept and gets OnFirstLoad once;
 * a later copy, brought in by loading a scene that holds one, destroys itself.
 */
using UnityEngine;

public class PersistentSingletonMonoBehaviour<T> : SingletonMonoBehaviour<T> where T : PersistentSingletonMonoBehaviour<T>
{
    protected virtual void Awake()
    {
        if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        OnFirstLoad();
    }

    protected virtual void OnFirstLoad()
    {
    }
}
