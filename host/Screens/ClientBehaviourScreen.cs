namespace MingoHost
{
    /// <summary>The low-level transport client and its text.</summary>
    public static class ClientBehaviourScreen
    {
        public static void Build(Screen s)
        {
            s.Add<ClientBehaviour>();
            s.Fill();
        }
    }
}
