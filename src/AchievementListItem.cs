/*
 * Fills one achievement row. It reads the saved progress stored under the achievement's code and
 * treats 100 or more as unlocked. It then switches the label text, text colour, background object
 * and icon sprite between the unlocked and locked looks.
 */
using UnityEngine;

public class AchievementListItem : MonoBehaviour {

		public const string LOCKED_SPRITE = "GUImenu_achievements_icon";
		public const string UNLOCKED_SPRITE = "GUImenu_achievements_icon_revealed";
		
		public UILabel achievementName;
		public UILabel achievementDesc;
		
		public GameObject lockedBG;
		public GameObject unlockedBG;
		
		public UISprite achievementIconToggle;

		public void SetAchievement(Achievement details)
		{
			//set if this achievement is unlocked/locked
			achievementName.text = details.achievementName;
			// Progress stays 0 when nothing is saved under the code, so an achievement with no
			// saved value shows as locked.
			float progress = 0f;
			if (KeychainPrefs.HasKey(details.code)) {
					progress = KeychainPrefs.GetFloat(details.code);
			}
			
			if (progress >= 100f) { //unlocked
					// Text is reassigned from details before the colour tag is prepended, so
					// calling this again on a reused row never stacks tags.
					achievementDesc.text = details.oldDesc;
					achievementDesc.text = "["+NGUITools.EncodeColor(Color.white)+"]" +achievementDesc.text;
					achievementName.text = "["+NGUITools.EncodeColor(Color.white)+"]" +achievementName.text;
					unlockedBG.active = true;
					lockedBG.active = false;
					achievementIconToggle.spriteName = UNLOCKED_SPRITE;
					achievementIconToggle.color = Color.white;
			} else { //locked
					achievementDesc.text = details.newDesc;		
					achievementDesc.text = "["+NGUITools.EncodeColor(Color.grey)+"]" +achievementDesc.text;
					achievementName.text = "["+NGUITools.EncodeColor(Color.grey)+"]" +achievementName.text;
					unlockedBG.active = false;
					lockedBG.active = true;
					achievementIconToggle.spriteName = LOCKED_SPRITE;
					achievementIconToggle.color = Color.black;

			}	
		}
		
}
