using UnityEngine;
using UnityEngine.UI;

namespace MingoHost
{
    /// <summary>
    /// The trivia menu: a logo panel (hidden until the code shows it) holding the venue's logo image
    /// and the default logo, both hidden until one is chosen. The picture-round menu has the same.
    /// </summary>
    public static class TriviaNavScreen
    {
        public static void Build(Screen s)
        {
            var nav = s.Add<TriviaNav>();
            (nav.Logo, nav.logoImage, nav.DefaultLogo) = LogoPanel(s, nav.transform);
            s.Fill();
        }

        public static (GameObject, RawImage, GameObject) LogoPanel(Screen s, Transform parent)
        {
            GameObject panel = s.Object("Logo", parent);
            var image = s.Add<RawImage>("logoImage", panel.transform);
            GameObject fallback = s.Object("DefaultLogo", panel.transform);
            foreach (GameObject go in new[] { panel, image.gameObject, fallback }) go.SetActive(false);
            return (panel, image, fallback);
        }
    }
}
