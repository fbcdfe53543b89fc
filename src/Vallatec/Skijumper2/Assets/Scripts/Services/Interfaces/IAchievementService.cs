/*
 * Achievement access: unlock or step up by string id, flush pending changes, show the achievement
 * screen and load the list.
 */
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces
{
	public interface IAchievementService
	{
		Dictionary<string, IAchievement> Achievements { get; }
        /// <summary>
        /// Unlock reports its outcome as a bool.
        /// </summary>
        bool Unlock(string achievementId);
		void Increment( string achievementId, int steps );
		void Increment( string achievementId );
        void FlushAchievements();
		 void ShowAchievements();
		 List<IAchievement> LoadAchievements();
	}
}
