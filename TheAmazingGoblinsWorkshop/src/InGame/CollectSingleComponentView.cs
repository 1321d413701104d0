/*
 * Declares a parameterless void callback type used to signal a collect event.
 */
using Microsoft.Xna.Framework;
using ElsaLio.Core;
using ElsaLio.Modifier;
using TheAmazingGoblinsWorkshop.GameConfig;
using TheAmazingGoblinsWorkshop.Common;

namespace TheAmazingGoblinsWorkshop.InGame {
	public delegate void CollectHandler();
}
