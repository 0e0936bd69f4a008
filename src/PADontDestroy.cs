/*
 * Keeps its game object alive across scene loads.
 */
using UnityEngine;

[AddComponentMenu("ProjectArca/Dont Destroy On Load")]
public class PADontDestroy : MonoBehaviour {

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
