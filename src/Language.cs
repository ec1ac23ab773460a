/// <summary>
/// String-table ids of the option, notice, achievement and event screens. They have their own
/// range, 2200-2256, which no other text uses.
/// </summary>
public static class Language
{
	// common
	public const int CORE_BUTTON_CLOSE = 2200;

	// option screen
	public const int OPTION = 2201;
	/// <summary>
	/// Each value is written out as a literal, not derived from the one before it. Inserting a
	/// constant therefore shifts nothing; it needs a free number of its own, and 2257 is the next
	/// one after the last constant below.
	/// </summary>
	public const int OPTION_SOUND = 2202;
	public const int OPTION_SOUND_BGM = 2203;
	public const int OPTION_SOUND_EFFECT = 2204;
	public const int OPTION_ALARM = 2205;
	public const int OPTION_ALARM_ATTACK = 2206;
	public const int OPTION_ALARM_FRIEND = 2207;
	public const int OPTION_ALARM_RESOURCE = 2208;
	public const int OPTION_PERFORMANCE = 2209;
	public const int OPTION_PERFORMANCE_DAMAGE = 2210;
	public const int OPTION_PERFORMANCE_EFFECT = 2211;
	public const int OPTION_PERFORMANCE_EXP_BAR = 2212;
	public const int OPTION_PERFORMANCE_NOTICE = 2213;
	public const int OPTION_ACCOUNT_SETTING = 2214;
	public const int OPTION_WELVEVIO_ACCOUNT_SETTING = 2215;
	public const int OPTION_BUTTON_HOMEPAGE = 2216;
	public const int OPTION_BUTTON_QUESTION = 2217;

	// notice
	public const int NOTICE_TITLE = 2218;
	/// <summary>
	/// The notice screen uses two ids, 2218 for its title and 2219 for the end text.
	/// </summary>
	public const int NOTICE_TO_END = 2219;

	// achievements
	public const int ACHIEVEMENT = 2220;
	public const int ACHIEVEMENT_GRADE = 2221;
	/// <summary>
	/// The achievement tabs follow the screen title in order: grade 2221, PVE 2222, PVP 2223 and
	/// special 2224.
	/// </summary>
	public const int ACHIEVEMENT_PVE = 2222;
	public const int ACHIEVEMENT_PVP = 2223;
	public const int ACHIEVEMENT_SPECIAL = 2224;

	// event panel
	public const int EVENT_TITLE = 2225;
	public const int EVENT_SUBTITLE = 2226;
	public const int EVENT_TEXT_INVADE = 2227;
	/// <summary>
	/// Invasion and endless tower texts come as parallel trios: title, subtitle and text are
	/// 2225-2227 for invasion and 2228-2230 for the endless tower.
	/// </summary>
	public const int EVENT_TITLE_INFINITE = 2228;
	public const int EVENT_SUBTITLE_INFINITE = 2229;
	public const int EVENT_TEXT_INFINITE = 2230;
	public const int EVENT_DATE = 2231;
	public const int EVENT_RANK_ADD_DAMAGE = 2232;
	public const int EVENT_REWARD_TITLE = 2233;
	/// <summary>
	/// The reward titles pair up the same way: 2233 for invasion and 2234 for the endless tower.
	/// </summary>
	public const int EVENT_REWARD_TITLE_INFINITE = 2234;

	// event result
	public const int EVENT_RESULT_TITLE = 2235;
	public const int EVENT_RESULT_SUBTITLE = 2236;
	/// <summary>
	/// The PVP tab is 2237 and the PVE tab is 2238.
	/// </summary>
	public const int EVENT_RESULT_TAP_PVP = 2237;
	public const int EVENT_RESULT_TAP_PVE = 2238;
	public const int EVENT_RESULT_RANK = 2239;
	public const int EVENT_RESULT_NO_RECORD = 2240;

	// endless tower event pages
	public const int INF_EVENT_1_TITLE = 2241;
	public const int INF_EVENT_1 = 2242;
	/// <summary>
	/// The pages come as title and body pairs. Page n has its title at 2239 + 2n and its body at
	/// 2240 + 2n, so page 3 uses 2245 and 2246.
	/// </summary>
	public const int INF_EVENT_2_TITLE = 2243;
	public const int INF_EVENT_2 = 2244;
	public const int INF_EVENT_3_TITLE = 2245;
	public const int INF_EVENT_3 = 2246;
	public const int INF_EVENT_4_TITLE = 2247;
	public const int INF_EVENT_4 = 2248;
	public const int INF_EVENT_5_TITLE = 2249;
	public const int INF_EVENT_5 = 2250;
	public const int INF_EVENT_6_TITLE = 2251;
	public const int INF_EVENT_6 = 2252;
	public const int INF_EVENT_7_TITLE = 2253;
	public const int INF_EVENT_7 = 2254;
	public const int INF_EVENT_8_TITLE = 2255;
	public const int INF_EVENT_8 = 2256;
}
