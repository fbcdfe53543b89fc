/*
 * Registry of competition series: results objects are registered, then looked up by GameEvent or
 * listed, all or only unlocked ones.
 */
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using System.Collections.Generic;

namespace Vallatec.Skijumper2.Assets.Scripts.GameEvents
{
	public interface IGameEventService
	{
		void RegisterEvent( IGameEventResults eventresults );
		IGameEventResults GetEventResults(GameEvent gameEvent);
		List<IGameEventResults> UnlockedEvents();
		List<IGameEventResults> GetEvents();
		IGameEventResults GetEvent( GameEvent gameEvent );
	}
}
