using UnityEngine;

public class Set60Fps : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
		Application.targetFrameRate = 60;
	}
}
