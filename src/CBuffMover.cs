/*
 * Holds static PvP and PvE buff values and hero fields, all starting at zero.
 */
using UnityEngine;

public class CBuffMover : MonoBehaviour {
	public static float PVP_BUFF_VALUE	 = 0.0f;

    public static int PVE_BUFF_HERO = 0;
    public static float PVE_BUFF_VALUE = 0.0f;

    public static int PVP_BUFF_HERO = 0;
}
