/*
 * Declares the callback types for board and order events. Board raises UnzipHandler once per full
 * row, passing the number of parts that row held.
 */
using Microsoft.Xna.Framework;
using TheAmazingGoblinsWorkshop.GameConfig;
using TAGWData.Request;

namespace TheAmazingGoblinsWorkshop.InGame {
	public delegate void WaitingUnpinHandler();

	public delegate void OrderMountedHandler(RequestData order);
	public delegate void UnzipHandler(int unzippedComponents);
	public delegate void BatteryWarningHandler();

	public delegate void BoardClosedHandler();
}
