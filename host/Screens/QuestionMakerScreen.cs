using TMPro;
using UnityEngine;

namespace MingoHost
{
    /// <summary>The trivia question form: its nine input fields, Tab walking them in the form's order.</summary>
    public static class QuestionMakerScreen
    {
        public static void Build(Screen s)
        {
            var maker = s.Add<QuestionMaker>();
            s.Fill();
            maker.Selectables = Objects(maker.GameName, maker.QuestionNumber, maker.Category, maker.Question,
                maker.AnswerA, maker.AnswerB, maker.AnswerC, maker.AnswerD, maker.CorrectAnswer);
        }

        public static GameObject[] Objects(params TMP_InputField[] fields) =>
            System.Array.ConvertAll(fields, f => f.gameObject);
    }
}
