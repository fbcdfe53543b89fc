/*
 * In-app purchase product identifiers. They are const, so their values are copied into calling
 * code at compile time; changing one means recompiling every assembly that uses it.
 */
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.IAP
{
	public static class Products
	{
		public const string Coins1000 = "com.vallatec.skijumper2.1000coins";
		public const string Coins5000 = "com.vallatec.skijumper2.5000coins";
		public const string Coins10000 = "com.vallatec.skijumper2.10000coins";
		public const string Coins50000 = "com.vallatec.skijumper2.50000coins";
		public const string Coins100000 = "com.vallatec.skijumper2.100000coins";
		public const string Coins500000 = "com.vallatec.skijumper2.500000coins";
		public const string Coins1000000 = "com.vallatec.skijumper2.1000000coins";
	}
}
