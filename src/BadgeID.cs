/*
 * Numbers each of the twenty badges explicitly from 0 to 19 inside a holder class; the level
 * manager passes these IDs to BadgeManager.Notify.
 */
using UnityEngine;

public class BadgeID 
{
    // CAREFUL, ALL append only
	public enum ID
	{
		 Crystal_Clear = 0,
         Hyperspeed = 1,
         Hog_Wild = 2,
	     Off_the_Map = 3,
	     Space_Scout = 4,
	     Nick_of_Time = 5,
	     Sticker_Spotter = 6,
		 Ultimate_All_Star = 7,
		 Mr_Fix_It = 8,
		 Goo_Getter = 9,
		 All_Star = 10,
		 Without_a_Scratch = 11,
		 Jetsetter = 12,
		 No_Pig_Deal = 13,
		 Robo_Smasher = 14,
		 Out_of_Touch = 15,
		 Big_Shot = 16,
		 InnerSpace = 17,
		 Field_Frenzy = 18,
		 Telerific = 19
	}
}
