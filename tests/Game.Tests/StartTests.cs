using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void GameMainLoadsItsConfigCreatesTheNetworkAndBuildsTheLogoScene()
        {
            Engine.StartGame();

            Assert.Equal("127.0.0.1", MyConfig.Info.ServerHost);
            Assert.Equal(7000, MyConfig.Info.ServerPort);
            Assert.NotNull(GameGloble.myNetwork);
            Assert.NotNull(GameGloble.mainCamera);
            Assert.NotNull(GameObject.Find("UIRoot/UICamera/LOGOAnimaScene"));
        }
    }
}
