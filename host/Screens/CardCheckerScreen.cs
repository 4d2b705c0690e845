namespace MingoHost
{
    /// <summary>The card checker: a card number field and its check button, hidden until a number is entered.</summary>
    public static class CardCheckerScreen
    {
        public static void Build(Screen s)
        {
            var checker = s.Add<CardChecker>();
            s.Fill();
            checker.CheckItButton.SetActive(false);
        }
    }
}
