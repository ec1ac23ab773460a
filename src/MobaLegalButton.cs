using UnityEngine;

public class MobaLegalButton : MonoBehaviour {
    /// <summary>
    /// Hidden at start; it must be enabled elsewhere to appear.
    /// </summary>
    void Awake()
    {
        // 모바에서 활성화 시킴..
        gameObject.SetActive(false);
    }
}
