using UnityEngine;
using Xunit;

// The game keeps its state in statics (managers, globals, the engine's frame loop), as a Unity game does:
// the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Starts the game as the first scene does: the main camera with DOTACamera and GameMain.</summary>
    static class Engine
    {
        public static GameMain StartGame()
        {
            EngineLoop.Reset();
            GameObject camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            camera.AddComponent<DOTACamera>();
            GameMain main = camera.AddComponent<GameMain>();
            EngineLoop.Run(1f);
            return main;
        }
    }
}
