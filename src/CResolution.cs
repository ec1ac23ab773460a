/*
 * Fits the game into a 3:5 width-to-height area once at start, shrinking every camera's viewport
 * and filling the leftover bars with copies of a background camera prefab.
 */
using UnityEngine;

using PathologicalGames;

public class CResolution : MonoBehaviour
{
    /// <summary>
    /// Prefab with a Camera component, cloned once per bar and parented beside this object.
    /// </summary>
    public GameObject m_objBackScissor;

    void Awake()
    {
    }

    void UpdateResolution()
    {
        // The camera list is taken before any bar copies exist, so the bar cameras are not shrunk
        // themselves.
        Camera[] cameras = Camera.allCameras;

		float fTargetAspect = Screen.width / 3.0f;
		float fScreenAspect = Screen.height / 5.0f;

        // Comparing width/3 with height/5 compares the screen ratio with 3:5; e.g. 1000x1000 gives
        // 333.3 against 200, so bars go at the sides; equal values add no bars.
        if (fTargetAspect > fScreenAspect)
        {
            // add pillarbox
            float inset = (fTargetAspect - fScreenAspect) / 2.0f;
            // Inset is each side bar's fraction of the width: (333.3-200)/2/333.3 = 0.2, leaving a
            // 0.6-wide viewport of 600x1000, exactly 3:5.
            inset /= fTargetAspect;

            foreach (Camera cam in cameras)
            {
                cam.rect = new Rect((Screen.width * inset)/Screen.width + cam.rect.x * (1.0f - (2.0f * inset)), cam.rect.y, cam.rect.width * (1.0f - (2.0f * inset)), cam.rect.height);
            }

			GameObject obj1 = (GameObject) Instantiate(m_objBackScissor);
			obj1.transform.parent = gameObject.transform.parent;
            obj1.camera.rect = new Rect(0,0, (Screen.width * inset) / Screen.width, 1);
			GameObject obj2 = (GameObject) Instantiate(m_objBackScissor);
			obj2.transform.parent = gameObject.transform.parent;
			obj2.camera.rect = new Rect((Screen.width-Screen.width*inset) / Screen.width, 0, (Screen.width * inset) / Screen.width, 1);

        }
        else if (fTargetAspect < fScreenAspect)
        {
            // add letterbox
            float inset = (fScreenAspect - fTargetAspect) / 2.0f;
            // Same as the side case, but as a fraction of height for top and bottom bars.
            inset /= fScreenAspect;

            foreach (Camera cam in cameras)
            {
				cam.rect = new Rect(cam.rect.x, (Screen.height * inset) / Screen.height + cam.rect.y * (1.0f - (2.0f * inset)), cam.rect.width, cam.rect.height * (1.0f - (2.0f * inset)));
            }
			GameObject obj1 = (GameObject) Instantiate(m_objBackScissor);
			obj1.transform.parent = gameObject.transform.parent;
			obj1.camera.rect = new Rect(0,0, 1, (Screen.height*inset) / Screen.height);
			GameObject obj2 = (GameObject) Instantiate(m_objBackScissor);
			obj2.transform.parent = gameObject.transform.parent;
			obj2.camera.rect = new Rect(0,(Screen.height-Screen.height*inset)/ Screen.height, 1, (Screen.height*inset) / Screen.height);
        }
    }

    void Start()
    {
        UpdateResolution();
    }


    // Update is called once per frame
    void Update()
    {
    }
}
