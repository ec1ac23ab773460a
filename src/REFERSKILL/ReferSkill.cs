/*
 * Enums for skill effect kinds (DEST) and skill recipients (TARGET); most TARGET kinds come as _H
 * and _E pairs.
 */
namespace REFERSKILL
{
	public enum DEST
    {
ATK,
DEF,
SPD,
ATK_SPD,
HP,
SHILED,
TRANS,
CRIT,
SILENCE,
FEAR,
ICEWALL,
STUN,
RETURN,
ATK_HP,
DEF_GEAR,
DEF_HERO,
STATUS_CHANGE,
DEF_TYPE,
DAMAGE,
DEF_S,
ATK_S,

/// <summary>
/// The blank line above does not change numbering: HIT follows ATK_S (20), so HIT is 21.
/// </summary>
HIT,
DODGE,
MULTI_STRIKE3,
MULTI_STRIKE5,
WIDEN,
	}
	
	public enum TARGET
	{
		SELF,					// 자신
		ALL_HEROS,						// 아군 전부
		FLOOR_E,
		TARGET_E,
		FAIRY_H,
		FAIRY_E,	
		GOLEM_H,			
		GOLEM_E,		
		DEMIGOD_H,			
		DEMIGOD_E,		
		HUMAN_H,			
		HUMAN_E,		
		DRAGON_H,			
		DRAGON_E
	}
	
}
