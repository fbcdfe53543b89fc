/*
 * Hill catalog: selecting the current hill by object or scene name, looking hills up by id, name
 * or scene, unlocking and counting them, practice hill ids, leaderboards, insert-or-update and
 * deletion.
 */
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using UnityEngine;
using System.Collections.Generic;

namespace Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces
{
	public interface IHillService
	{
		Hill CurrentHill { get; }
		void SetCurrentHill(Hill hill);
		void SetCurrentHill(string sceneName);
		List<Hill> GetHills();
		List<Hill> GetUnlockedHills();
		string GetHillName(int id);
		int GetHillGuid(string name);
		Hill GetHill(int id);
		Hill GetHill(string name);
		Hill GetHillWithSceneName( string scene );
		List<int> PracticeHills { get; set; }
		void InsertOrUpdate(Hill hill);
		/// <summary>
		/// UnlockHill reports its outcome as a bool.
		/// </summary>
		bool UnlockHill(int id);
		int UnlockedHillsCount { get; }
		void ShowLeaderboard( Hill hill );
		void ShowLeaderboard ();
		/// <summary>
		/// DeleteHill returns an int result rather than a bool.
		/// </summary>
		int DeleteHill(Hill hill);
	}
}
