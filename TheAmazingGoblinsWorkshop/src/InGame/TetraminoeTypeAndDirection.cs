/*
 * Names the seven piece shapes and the four directions a piece can face.
 */
using ElsaLio.Core;
using ElsaLio.Graphics;
using Microsoft.Xna.Framework;

namespace TheAmazingGoblinsWorkshop.InGame {
	public enum TetraminoeType{
		Square,
		LeftT,
		RightT,
		LittleT,
		LeftZ,
		RightZ,
		Straight
	}
	public enum TetraminoeDirection {
		Up,
		Right,
		Down,
		Left
	}
}
