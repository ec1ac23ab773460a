/*
 * Damage result kinds NOR, CRI, REC, MISS and SKILL_DAMAGE, valued 0 through 4.
 */
using UnityEngine;

public enum DAMAGE_TYPE 
{
	NOR, 
	CRI, 
	REC, 
	MISS, 
	SKILL_DAMAGE,
}
