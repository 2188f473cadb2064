/*
 * Declares a scene singleton component with no fields or methods.
 */
using UnityEngine;

public class Constants : SingletonMonoBehaviour<Constants>
{
	
}
