using UnityEngine.UI;

namespace MingoHost
{
    /// <summary>
    /// A menu scene with CustomSceneManager and its Back button, which passes itself to UnloadThisScene.
    /// It loads scenes through the running server's NetworkManager (one kept from an earlier scene).
    /// </summary>
    public static class CustomSceneManagerScreen
    {
        public static void Build(Screen s)
        {
            var manager = s.Add<CustomSceneManager>();
            var back = (Button)s.Create(typeof(Button), "Back", manager.transform);
            back.onClick.AddListener(() => manager.UnloadThisScene(back));
        }
    }
}
