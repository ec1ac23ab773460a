/*
 * Deactivates its own game object in Awake; the other handlers have empty bodies.
 */
using UnityEngine;

public class RareRate : MonoBehaviour {
    public GameObject Info;
    

    void Awake()
    {
        this.gameObject.SetActive(false);  
    }

	void Start () {
        
            
	}

    void openRareRate()
    {
        
    }

    void Quit()
    {

        
    }
}
