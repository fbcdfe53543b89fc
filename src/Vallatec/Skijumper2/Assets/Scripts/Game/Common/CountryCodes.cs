/*
 * Enum values are explicit, so moving members does not renumber them; they are not in numeric
 * order, as SouthKorea (410) follows Swizerland (756).
 */
using UnityEngine;
namespace Vallatec.Skijumper2.Assets.Scripts.Game.Common
{
	public enum CountryCodes
	{
		Austria = 40,
		Bulgaria = 100,
		Canada = 124,
		China = 156,
		Czech = 203,
		Estonia = 233,
		Finland = 246,
		France = 250,
		Germany = 276,
		Hungary = 348,
		Italy = 380,
		Japan = 392,
		Kazakhstan = 398,
		Norway = 578,
		Poland = 616,
		Romania = 642,
		Russia = 643,
		Slovenia = 705,
		Swizerland = 756,
		SouthKorea = 410,
		Turkey = 792,
		Ukraine = 804,
		USA = 840
	}
}
