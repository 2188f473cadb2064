/*
 * Scene singleton. Instance may be read from other objects' Awake before the owner's own Awake has
 * run, so while it holds none (or a destroyed one, as after a scene load) it finds the active
 * instance in the scene.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviourBase where T : MonoBehaviour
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
}
