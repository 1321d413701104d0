using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ElsaLio.Util;
using ElsaLio.Graphics;
using ElsaLio.Core;
using ElsaLio.Input;
using ElsaLio.Input.Touch;
using ElsaLio.Modifier;
using TheAmazingGoblinsWorkshop.GameConfig;
using TheAmazingGoblinsWorkshop.Common;
using TAGWData.Enumerations;
using TAGWData.Request;
using TAGWData.Messages;
using TAGWData.DAO;
using TAGWData.DTO;
using TheAmazingGoblinsWorkshop.InGame.Custom;
using TheAmazingGoblinsWorkshop.Screens;
using TAGWData.Board;
using TheAmazingGoblinsWorkshop.Device;

namespace TheAmazingGoblinsWorkshop.InGame {
	/// <summary>
	/// The phases a board moves through: looking for unzips, applying gravity, or waiting for an
	/// unpin.
	/// </summary>
	public enum BoardStatus {
		LookingUnzip,
		ApplyingGravity,
		WaitingUnpin
	}
	/// <summary>
	/// Boss expressions, used as named.
	/// </summary>
	public enum BossStatus {
		FuckYeah,
		Fuu,
		MeGusta,
		Normal,
		Smiley,
		Sweaty
	}
}
