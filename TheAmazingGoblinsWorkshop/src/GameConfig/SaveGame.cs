/*
 * Declares a void callback type whose one bool argument, sucessfull, carries the save's outcome.
 */
namespace TheAmazingGoblinsWorkshop.GameConfig {
	public delegate void SaveFinishedHandler(bool sucessfull);
}
