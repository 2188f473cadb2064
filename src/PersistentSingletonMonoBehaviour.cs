/*
 * Singleton that lives across scene loads. The first instance is kept and gets OnFirstLoad once;
 * a later copy, brought in by loading a scene that holds one, destroys itself.
 */
using UnityEngine;

public class PersistentSingletonMonoBehaviour<T> : MonoBehaviourBase where T : PersistentSingletonMonoBehaviour<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }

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
