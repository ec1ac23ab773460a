/*
 * Pauses the game by setting Time.timeScale to zero on Start; OnContinue restores it to 1 and
 * destroys the pause object.
 */
using UnityEngine;

public class PauseUI : MonoBehaviour {
    public PauseUI()
    {
    }

    void Start()
    {
        Time.timeScale = 0;
    }

    public void OnContinue()
    {
        Time.timeScale = 1;
        Destroy(this.gameObject);
    }

    public void OnOption()
    {
        UIMng.GetInstance().ShowOption();
    }

    public void Exit()
    {

    }
}
