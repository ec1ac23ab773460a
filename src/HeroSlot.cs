using UnityEngine;

public class HeroSlot : MonoBehaviour {
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnSelect()
    {
        // The slot's object name must be an integer handle; int.Parse throws on any other name.
        HeroList.GetInstance().OnSelectSlot(int.Parse(gameObject.name));
    }

}
