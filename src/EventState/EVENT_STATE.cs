/*
 * Event states numbered in declaration order from 0, so LEVEL_7 (15) comes before LEVEL_4 (16).
 */
namespace EventState
{
	public enum EVENT_STATE
	{
		FIRST_FRIENDS,
		FIRST_OPTION,
		FIRST_RESOURCE,
		FIRST_CRISTALSHOP,
		FIRST_HERO_MIX,
		FIRST_HERO_COMBINE,
		VENTURE_1,
		VENTURE_2,
		VENTURE_3,
		VENTURE_4,
		VENTURE_5,
		VENTURE_6,
		VENTURE_7,
		VENTURE_8,
		VENTURE_9,
		LEVEL_7,
		LEVEL_4,
	}
}
