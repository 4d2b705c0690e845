namespace MingoHost
{
    /// <summary>The shuffle timing test: tempTest alone.</summary>
    public static class TempTestScreen
    {
        public static void Build(Screen s) => s.Add<tempTest>();
    }
}
