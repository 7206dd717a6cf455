/*
 * Checks that UIEvent.OnQueryGuildList is held while UIGlobal.GuildListNetCD is counting down and
 * is sent once EngineLoop has run past MaxCDTime. CurrFactionListPage shows whether the request
 * went out.
 */
using GameUI;
using GUIGlobal;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CooldownTests
    {
        [Fact]
        public void AGuildListRequestHeldByItsCooldownIsSentOnceTheFramesHaveRunItDown()
        {
            Engine.Boot();
            UIGlobal.GuildListNetCD.CurrCDTime = UIGlobal.GuildListNetCD.MaxCDTime;   // a list was just asked for
            // Reset to 0 so that page 3 can only come from a sent request.
            UIGuildGlobal.TheFactionInfo.CurrFactionListPage = 0;

            UIEvent.OnQueryGuildList(3);
            Assert.Equal(0, UIGuildGlobal.TheFactionInfo.CurrFactionListPage);   // held: not sent

            // 0.1 s beyond the full cooldown.
            EngineLoop.Run(UIGlobal.GuildListNetCD.MaxCDTime + 0.1f);
            UIEvent.OnQueryGuildList(3);
            Assert.Equal(3, UIGuildGlobal.TheFactionInfo.CurrFactionListPage);   // sent, and the cooldown runs again
            Assert.Equal(UIGlobal.GuildListNetCD.MaxCDTime, UIGlobal.GuildListNetCD.CurrCDTime);
        }
    }
}
