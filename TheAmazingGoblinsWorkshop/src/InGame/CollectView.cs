/*
 * Declares the two callback types Board uses while unzipping: one gets every part of a cleared
 * row, the other each part that finishes unzipping.
 */
using Microsoft.Xna.Framework;
using ElsaLio.Core;
using System.Collections.Generic;
using ElsaLio.Modifier;
using TheAmazingGoblinsWorkshop.GameConfig;
using TheAmazingGoblinsWorkshop.Common;

namespace TheAmazingGoblinsWorkshop.InGame {
	public delegate void UnzipCollectHandler(List<Component> components);
	public delegate void UnzipFinishHandler(Component component);
}
