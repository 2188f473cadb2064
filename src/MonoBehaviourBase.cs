/*
 * Base of the project's scripts. InstantiatePrefab clones a prefab and hands back the clone's
 * component of the prefab's own type.
 */
using UnityEngine;

public class MonoBehaviourBase : MonoBehaviour
{
    protected T InstantiatePrefab<T>(T prefab) where T : Object
    {
        return (T)Instantiate(prefab);
    }
}
