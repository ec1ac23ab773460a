using UnityEngine;

/// <summary>
/// This component does nothing in any of its callbacks.
/// </summary>
public class Log : MonoBehaviour
{
	void Awake ()
	{
	}

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	}	
}
