namespace MingoHost
{
    /// <summary>
    /// A tablet's server finder: the NetworkManager with its transport and the discovery HUD (its
    /// RequireComponent adds the discovery). Opened where no server runs, it searches; the bingo
    /// screen's own HUD answers, from another start on this machine.
    /// </summary>
    public static class CustomNetworkDiscoveryHudScreen
    {
        public static void Build(Screen s)
        {
            RedirectScreen.Manager();
            s.Add<CustomNetworkDiscoveryHud>();
            s.Fill();
        }
    }
}
