using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ElsaLio.Core;
using ElsaLio.Input;
using TheAmazingGoblinsWorkshop.GameConfig;
using TheAmazingGoblinsWorkshop.Common;
using ElsaLio.Util;

namespace TheAmazingGoblinsWorkshop.Title {
	/// <summary>
	/// Raised after the game language changes.
	/// </summary>
	public delegate void LanguageChangedHandler();

	/// <summary>
	/// Callback for a title-screen choice (main menu entries, credits closing, delete balloon). It
	/// has the same name as the level-select handler but lives in a separate namespace.
	/// </summary>
	public delegate void OptionSelectedHandler();
}
