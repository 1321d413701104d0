/*
 * Lists the three ways a game can be played and declares a parameterless start-selection callback
 * type.
 */
using Microsoft.Xna.Framework;
using TAGWData.Request;
using ElsaLio.Core;
using Microsoft.Xna.Framework.Audio;
using ElsaLio.Input;
using ElsaLio.Modifier;
using TheAmazingGoblinsWorkshop.GameConfig;
using TheAmazingGoblinsWorkshop.Title;
using TheAmazingGoblinsWorkshop.Common;
using Microsoft.Xna.Framework.Media;

namespace TheAmazingGoblinsWorkshop.InGame {
	/// <summary>
	/// This enum is a separate type from the IGameMode interface that Board calls to finish a game.
	/// </summary>
	public enum GameMode {
		Quickplay,
		Campaign,
		Tutorial
	}

	public delegate void SelectStartHandler();
}
