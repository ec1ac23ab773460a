/*
 * Country choices with default values, KOREA as 0 through TAIWAN as 4.
 */
using UnityEngine;

public enum COUNTRY 
{
	KOREA, 
	JAPAN, 
	CHINA, 
	USA,
	TAIWAN,
}
