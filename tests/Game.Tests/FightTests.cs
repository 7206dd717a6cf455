using GameEngine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class FightTests
    {
        [Fact]
        public void AnActorToldToMoveWalksThereAtItsSpeedAndStops()
        {
            ActorController actor = new GameObject("Hero").AddComponent<ActorController>();
            actor.speed = 10f;

            actor.MoveToTarget(new Vector3(10f, 0f, 0f));
            EngineLoop.Run(0.5f);
            Assert.InRange(actor.transform.position.x, 4.4f, 5.6f);
            Assert.Equal(ActionType.Action_Move, actor.Action);

            EngineLoop.Run(1f);
            Assert.Equal(10f, actor.transform.position.x, 3);
            Assert.Equal(ActionType.Action_None, actor.Action);
            Object.DestroyImmediate(actor.gameObject);
        }
    }
}
