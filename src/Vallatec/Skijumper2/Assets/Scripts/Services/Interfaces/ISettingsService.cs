/*
 * Player preferences: gameplay display toggles, volume, nine outfit colours, swipe thresholds,
 * separate zoom speeds for perspective and orthographic cameras, the tutorial flag and the
 * language.
 */
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces
{
	public interface ISettingsService
	{
		bool WarmUpRound { get; set; }
		bool ShowHillPreview { get; set; }
		bool ShowPreviousJump { get; set; }
		bool ShowWorldRecord { get; set; }
		float Volume { get; set; }
		Color SkiLeft { get; set;}
		Color SkiRight { get; set; }
		Color Helmet { get; set; }
		Color Goggles { get; set; }
		Color GogglesString { get; set; }
		Color Torso { get; set; }
		Color Hand { get; set; }
		Color Leg { get; set; }
		Color Boot { get; set; }
		/// <summary>
		/// MinimumSwipeDistance and MaxSwipeTime are the swipe thresholds, a minimum length and a
		/// maximum time.
		/// </summary>
		float MinimumSwipeDistance { get; set; }
		float MaxSwipeTime { get; set; }
		float PerspectiveZoomSpeed { get; set; }
		float OrthographicZoomSpeed { get; set; }
		bool TutorialChecked { get; set; }
		string Language { get; set; }
	}
}
