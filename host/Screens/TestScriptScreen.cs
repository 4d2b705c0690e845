using UnityEngine;

namespace MingoHost
{
    /// <summary>The network test scene: NetworkManager with its transport, TestScript with its address
    /// field and text, and a player (PlayerController on a CharacterController).</summary>
    public static class TestScriptScreen
    {
        public static void Build(Screen s)
        {
            Screen.Set(s.Add<TestScript>(), "transport", RedirectScreen.Manager().NetworkConfig.NetworkTransport);
            var player = s.Add<PlayerController>();
            Screen.Set(player, "cController", player.gameObject.AddComponent<CharacterController>());
            s.Fill();
        }
    }
}
