using UnityEngine.UI;

namespace MingoHost
{
    /// <summary>
    /// The startup splash (PixelateNav's comments call it the splash screen): the logo image on the
    /// second display, kept at its aspect ratio by a fitter, and the default logo, hidden until chosen.
    /// </summary>
    public static class OnStartupLogoScreen
    {
        public static void Build(Screen s)
        {
            var splash = s.Add<OnStartupLogo>();
            splash.Screen2LogoImage = s.Add<RawImage>("Screen2LogoImage", s.Object("Screen2", splash.transform).transform);
            splash.Screen2LogoImage.gameObject.AddComponent<AspectRatioFitter>();
            s.Fill();
            splash.DefaultLogo.SetActive(false);
        }
    }
}
