/*
 * Holds sprite and image names used by the UI as public static strings, so any code can read or
 * reassign them and every later reader sees the change.
 */
using UnityEngine;

public class UiString {
	
	/// <summary>
	/// Enabled and disabled names come in pairs, and UI code swaps between the two to show a state.
	/// </summary>
	public static string TabEnable_s = "small_tab_1";
	public static string TabsDisable_s = "small_tab_0";
	public static string BtnDisable = "button_floor_menu_disable";
	public static string BtnEnable = "button_floor_menu";
	public static string FriendBtnDisable = "button_bone_1";
	public static string FriendBtnEnable = "button_bone_0";
	
	public static string FreyaNomal = "too_freya_normal";
	public static string FreyaSmile = "too_freya_smile";
	public static string FreyaAngry = "too_freya_angry";
	
	public static string ItemBackNomal = "list_bone_0";
	public static string ItemBackSelect = "list_bone_1";
	public static string QuestBackNomal = "message_bone";
	public static string QuestBackSelect = "friends_list_bone_1";
	/// <summary>
	/// QuestBackSelect and HeroBackSelect share one sprite name.
	/// </summary>
	public static string HeroBackNomal = "confirm_bone";
	public static string HeroBackSelect = "friends_list_bone_1";
	
	/// <summary>
	/// Six grade prefixes, so valid indices are 0 to 5.
	/// </summary>
	public static string[] Hero_Bone = new string[6]{"n","r","sr","hsr","ur","hur"};
	public static string HeroArcher = "hero_archer";
	public static string HeroDefender = "hero_defender";
	public static string HeroFighter = "hero_fighter";
	public static string HeroHunter = "hero_hunter";
	public static string HeroMage = "hero_mage";
	public static string HeroPaladin = "hero_paladin";
	public static string HeroRogue = "hero_rouge";
	public static string HeroWizard = "hero_wizard";
	
	public static string Food = "food_disp";
	public static string Gold = "gold_disp";
	
	public static string OnOff_0 = "on_off_selelctor_0";
	public static string OnOff_1 = "on_off_selelctor_1";
	
	public static string VenturClear_0 = "VentureClear_0";
	public static string VenturClear_1 = "VentureClear_1";
	
	public static string EmptyHero = "enemy_disp";
	/// <summary>
	/// Static initializers run in text order, so this array copies the Hero* names set above;
	/// moving it above them would fill it with nulls.
	/// </summary>
	public static string[] Hero_Floor_Role = new string[8] {HeroFighter, HeroRogue, HeroDefender, HeroMage, HeroPaladin, HeroArcher, HeroHunter, HeroWizard};
	
	public static string SR_PLUS = "sr+";
	public static string UR_PLUS = "ur+";
	public static string HUR_PLUS = "hur+";


	public static string Rank_1 = "gold";
	public static string Rank_2 = "silver";
	public static string Rank_3 = "bronze";
	
	/// <summary>
	/// Six entries, so valid indices are 0 to 5.
	/// </summary>
	public static string[] Enchant = new string[6]{"grade_00","grade_01","grade_02","grade_03","grade_04","grade_05"};
	
	// 공용
	public static string Yes = "ok_image";
	public static string No = "x_image";
	public static string Construction = "construction_t";
}
