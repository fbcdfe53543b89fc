/*
 * Swipe directions; None is 0, so a default value means no swipe.
 */
using UnityEngine;
namespace Vallatec.Skijumper2.Assets.Scripts.Game.Controller
{
	public enum SwipeDirection
	{
		None = 0,
		Up,
		Down,
		Left,
		Right
	}
}
