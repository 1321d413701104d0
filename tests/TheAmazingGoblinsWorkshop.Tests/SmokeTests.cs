using Microsoft.Xna.Framework.Input;
using TheAmazingGoblinsWorkshop.GameConfig;
using TheAmazingGoblinsWorkshop.Title;
using Xunit;

namespace TheAmazingGoblinsWorkshop.Tests
{
    [Collection("Game")]
    public class SmokeTests
    {
        private readonly GameFixture _game;

        public SmokeTests(GameFixture game)
        {
            _game = game;
        }

        [Fact]
        public void FirstRunNameGoesToMainMenu()
        {
            _game.StartAtTitle();
            _game.Press(Keys.Enter);
            _game.Type("Gobby");
            _game.Press(Keys.Enter);
            _game.RunUntil(() => System.IO.File.Exists(_game.SaveFile));
            Assert.Equal("Gobby", GlobalConfig.Instance.LoggedProfile.name);
        }
    }
}
