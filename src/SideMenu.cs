/*
 * Logs the menu's x position every frame and logs which menu it would call once x passes ±200.
 */
using UnityEngine;

public class SideMenu : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	
	}
	
	void Start () 
	{
	
	}

    void Update()
    {
        Debug.Log(transform.position.x);
        if (transform.position.x > 200.0f)
        {
            Debug.Log("Call Gear");

        }else if (transform.position.x < -200.0f)
        {
            Debug.Log("Call Info");
        }       
    }    
}
