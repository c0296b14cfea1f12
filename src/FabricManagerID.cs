/*
 * Declares, as enums nested in an otherwise empty class, the identifiers for audio groups, sound
 * events and sound prefabs. SoundEvent and SoundPrefab give each member an explicit integer, so
 * their values stay fixed if members are reordered or added, and both reserve 1000 for NONE.
 */
using UnityEngine;
using Fabric;

//-------------------------------------------------------------
public class FabricManagerID
{
	//-------------------------------------------------------------
	public enum Group
	{
		UI_GROUP,
		GAME_GROUP,
		NONE
	}
			
	/// <summary>
	/// Members are listed alphabetically, not by value; the named events take values from 4 to 62.
	/// </summary>
	public enum SoundEvent
	{
		col_gfk_energy = 4,
		col_gfk_gem = 5,
		col_gfk_goldfish = 6,
		col_gfk_powerup = 7,
		col_gfk_sticker = 8,
		cp_gfk_big_activate = 9,
		cp_gfk_big_shoot = 10,
		cp_gfk_small_activate = 11,
		cp_gfk_small_shoots = 12,
		en_gfk_robot_destroyed = 13,
		en_gfk_robot01 = 14,
		en_gfk_robot02 = 15,
		fin_gfk_bump = 16,
		fin_gfk_in = 60,
		fin_gfk_jetpack = 17,
		fin_gfk_jump = 18,
		fin_gfk_jumpX2 = 19,
		fin_gfk_out = 61,
		fin_gfk_sheild_deplete = 20,
		mus_gfk_game = 21,
		mus_gfk_title = 22,
		ob_gfk_blob = 54,
		ob_gfk_comet = 23,
		ob_gfk_electricWall = 24,
		ob_gfk_ice = 53,
		ob_gfk_star = 25,
		ob_gfk_tractor_activate = 57,
		ob_gfk_tractor_close = 58,
		ob_gfk_tractor_open = 59,
		ok_gfk_nova = 26,
		pu_gfk_invulnerable = 27,
		pu_gfk_jetpack = 28,
		pu_gfk_oinker = 29,
		pu_gfk_stopwatch = 30,
		pu_gfk_teleport = 31,
		rs_gfk_bronze = 32,
		rs_gfk_fireworks = 55,
		rs_gfk_gems = 33,
		rs_gfk_gold = 34,
		rs_gfk_goldfish = 35,
		rs_gfk_silver = 36,
		rs_gfk_star = 62,
		rs_gfk_stickers = 37,
		rs_gfk_tally = 38,
		rs_gfk_time = 39,
		stng_gfk_level_fail = 40,
		stng_gfk_level_start = 41,
		stng_gfk_level_win = 42,
		UI_gfk_arrow = 56,
		UI_gfk_buy = 43,
		UI_gfk_checkbox = 44,
		UI_gfk_clic = 45,
		UI_gfk_locked = 46,
		UI_gfk_popup_in = 47,
		UI_gfk_popup_out = 48,
		UI_gfk_sticker = 49,
		UI_gfk_timer = 50,
		UI_gfk_type = 51,
		UI_gfk_unlock = 52,
		NONE = 1000,
		
		/// <summary>
		/// This evaluates to 1000 - 997 = 3, one below the lowest event value of 4, so it matches
		/// no named event and is not NONE.
		/// </summary>
		_UnSet_ = FabricManagerID.SoundEvent.NONE - 997
	};
	
	public enum SoundPrefab
	{
		Game_SFX = 1,
		HUD_UI = 2,
		MUSIC = 3,
		Stigners = 4,
		NONE = 1000
	};
}//End FabricManagerID
