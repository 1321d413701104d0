using Microsoft.Xna.Framework;
using ElsaLio.Core;
using ElsaLio.Graphics;
using ElsaLio.Input;
using TheAmazingGoblinsWorkshop.GameConfig;

namespace TheAmazingGoblinsWorkshop.LevelSelect {
	/// <summary>
	/// Raised when a tutorial prompt choice is made (close or play).
	/// </summary>
	public delegate void OptionSelectedHandler();
}
