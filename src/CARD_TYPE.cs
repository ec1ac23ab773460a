/*
 * Card kinds NORMAL, BUTTON, TWEEN and EVOLUTION, with default values 0 through 3.
 */
using UnityEngine;

public enum CARD_TYPE
{
    NORMAL,
    BUTTON,
	TWEEN,
    EVOLUTION,
}
