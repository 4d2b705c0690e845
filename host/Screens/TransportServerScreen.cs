using Unity.Networking.Transport;

namespace MingoHost
{
    /// <summary>The stand-in server that the transport client (screen ClientBehaviour) talks to.</summary>
    public static class TransportServerScreen
    {
        public static void Build(Screen s)
        {
            s.Add<TransportServer>();
            s.Fill();
        }
    }
}
