namespace MingoHost
{
    /// <summary>The picture-round menu: the trivia menu's logo panel.</summary>
    public static class PixelateNavScreen
    {
        public static void Build(Screen s)
        {
            var nav = s.Add<PixelateNav>();
            (nav.Logo, nav.logoImage, nav.DefaultLogo) = TriviaNavScreen.LogoPanel(s, nav.transform);
            s.Fill();
        }
    }
}
