/*
 * Declares a parameterless void callback type for a chosen pause-menu option.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ElsaLio.Core;
using ElsaLio.Graphics;
using ElsaLio.Input;
using TheAmazingGoblinsWorkshop.GameConfig;

namespace TheAmazingGoblinsWorkshop.InGame {
	public delegate void OptionSelected();
}
