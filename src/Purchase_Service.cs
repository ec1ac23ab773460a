/*
 * Purchase service choices, with default values from 0 for the first through 8 for the last.
 */
using UnityEngine;

public enum PURCHASE_SERVICE
{
	GOOGLE, 
	SKT, 
	KT, 
	LGU,
	NORMAL,
	iOS,
	BridaFen,
	Welvevio,
	Zenvalor,
}
