namespace MingoHost
{
    /// <summary>The picture-round form: its eight input fields in Tab order, and Submit joined to SubmitButton.</summary>
    public static class PixelateRoundMakerScreen
    {
        public static void Build(Screen s)
        {
            var maker = s.Add<PixelateRoundMaker>();
            s.Fill();
            maker.Selectables = QuestionMakerScreen.Objects(maker.GameName, maker.QuestionNumber, maker.Category,
                maker.AnswerA, maker.AnswerB, maker.AnswerC, maker.AnswerD, maker.CorrectAnswer);
            maker.SubmitBtn.onClick.AddListener(maker.SubmitButton);
        }
    }
}
