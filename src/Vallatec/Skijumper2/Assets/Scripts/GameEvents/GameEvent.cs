/*
 * Competition series identifiers; None is 0, the others numbered 1 through 5.
 */
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.GameEvents
{
	public enum GameEvent
	{
		None = 0,
		WorldCup = 1,
		FourHills = 2,
		PyoengChang = 3,
		ContinentalCup = 4,
		NordicCup = 5
	}
}
