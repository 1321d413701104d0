/*
 * Declares a void callback type with no parameters, so its handlers receive no data about the
 * load.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using ElsaLio.Core;
using ElsaLio.Input;

namespace TheAmazingGoblinsWorkshop.GameConfig {
	public delegate void LoadFinishedHandler();
}
