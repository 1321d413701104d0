/*
 * Declares the parameterless callback type that Board raises when it enters or leaves its alert
 * state.
 */
using Microsoft.Xna.Framework;
using ElsaLio.Core;
using ElsaLio.Modifier;
using TheAmazingGoblinsWorkshop.GameConfig;
using TheAmazingGoblinsWorkshop.Common;

namespace TheAmazingGoblinsWorkshop.InGame {
	public delegate void ChangeAlertState();
}
