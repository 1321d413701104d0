
/*
 * Defines the game mode contract; Board calls Finish(false) when a new piece has no room or a part
 * locks in the top row.
 */
namespace TheAmazingGoblinsWorkshop.InGame {
	public interface IGameMode {
		void Start();
		void Finish(bool completed);
		void Stop();
		void Create();
		void AddContentGameWorld();
		void Unload();
	}
}
