/*
 * Single-method contract for screens that can return to the menu.
 */
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.UI
{
	public interface IBackToMainMenu
	{
		void Menu();
	}
}
