using Microsoft.Xna.Framework;
using ElsaLio.Core;
using ElsaLio.Graphics;
using ElsaLio.Input;
using TheAmazingGoblinsWorkshop.GameConfig;

namespace TheAmazingGoblinsWorkshop.LevelSelect {
	/// <summary>
	/// Raised when a level option is selected.
	/// </summary>
	public delegate void OptionSelectedHandler();
}
