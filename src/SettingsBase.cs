/*
 * Base of scene settings objects: a scene singleton with no members of its own.
 */
using UnityEngine;

public class SettingsBase<T> : SingletonMonoBehaviour<T> where T : SettingsBase<T>
{
}
