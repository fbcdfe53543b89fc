/*
 * Central access point for the game: it exposes the points, statistics, player, hill record, hill,
 * settings, replay, zip and database services, plus audio volume and mute, screenshots, sign-in
 * state and cloud saving. Authenticating and Authenticated are separate flags, so a sign-in in
 * progress can be told apart from a finished one. LoadFromCloud reports completion through its
 * callback, while SaveToCloud returns nothing.
 */
using Vallatec.Skijumper2.Assets.Scripts.Database;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Game.Replay;
using Vallatec.Skijumper2.Assets.Scripts.GameEvents;
using Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces;
using System;
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Game
{
	public interface IGameManager
	{
		GameType GameType { get; set; }
		ICloudSaveService CloudSaveService { get; }
		float Volume { get; set; }
		void Mute();
		bool IsMuted { get; }
		IGameConfig GameConfig { get; }
		IGameEventService EventService { get; }

		IPointsService PointsService { get; }
		IPlayerStatisticsService PlayerStatisticsService { get; }
		IPlayersService PlayerService { get; }
		IHillRecordService HillRecordService { get; }
		IHillService HillService { get; }
		ISettingsService SettingsService { get; }
        /// <summary>
        /// The replay service is bound to Rigidbody2D, so replays record and drive 2D physics
        /// bodies.
        /// </summary>
        IReplayService<Rigidbody2D> ReplayService { get; }
        IZipService ZipService { get; }
        IDatabase Database { get; }
		void OnApplicationQuit();
		void TakeScreenshot();

		void Authenticate();
		bool Authenticated { get; }
		bool Authenticating { get; }
		void LoadFromCloud(Action callback);
		void SaveToCloud();
	}
}
