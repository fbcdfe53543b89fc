/*
 * Lets lobby code show a status message or close the lobby view.
 */
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Game.Multiplayer
{
	public interface ILobbyListener
	{
		void SetLobbyStatusMessage(string message);
		void HideLobby();
	}
}
