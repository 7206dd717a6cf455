using GUIGlobal;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheVersionCheckFindsTheGameUpToDateAndLoadsItsData()
        {
            Engine.Boot();

            Assert.Equal("1.7.1.1", UIGlobal.Version);   // the version of StreamingAssets/Version.txt and of the update site
            Assert.Equal(102, HeroList.FindHero(2).RoleID);
            Assert.Equal(300u, (uint)ItemList.FindItem(101).Price);
        }
    }
}
