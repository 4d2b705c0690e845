using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace MingoTests
{
    /// <summary>
    /// A game folder of the trivia or picture-round maker, which write under the working folder's
    /// drive root ("/" here): a unique game name, and on Dispose that folder and any parent the test
    /// made (if left empty) are removed.
    /// </summary>
    sealed class RootGame : IDisposable
    {
        public readonly string Name = "mingo-test-" + Guid.NewGuid().ToString("N");
        readonly string[] made;
        readonly string folder;

        public RootGame(string kind)
        {
            string root = Path.GetPathRoot(Environment.CurrentDirectory);
            string[] parents = { root + "SyteTo", root + "SyteTo/" + kind, root + "SyteTo/" + kind + "/GameFiles" };
            made = parents.Where(p => !Directory.Exists(p)).Reverse().ToArray();
            folder = parents[2] + "/" + Name;
        }

        public string File(string name) => folder + "/" + name;

        public void Dispose()
        {
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            foreach (string p in made)
                if (Directory.Exists(p) && !Directory.EnumerateFileSystemEntries(p).Any()) Directory.Delete(p);
        }
    }

    public class MakerAndMenuTests
    {
        static string[] Form(string maker, string game, params string[] fields) =>
            fields.Select(f => "type " + maker + "." + f.Split(' ', 2)[0] + " " + f.Split(' ', 2)[1]).Prepend("type " + maker + ".GameName " + game).ToArray();

        [Fact]
        public void TriviaQuestion_WrittenAsOneFilePerQuestion_TabWalksTheFields()
        {
            using (var run = new Run())
            using (var game = new RootGame("Trivia"))
            {
                run.Do("open QuestionMaker");
                Assert.Equal("GameName", run["EventSystem.selected"]);
                run.Do(Form("QuestionMaker", game.Name, "QuestionNumber 4", "Category Music", "Question Who sang Thriller?",
                    "AnswerA Michael Jackson", "AnswerB Prince", "AnswerC Madonna", "AnswerD Queen", "CorrectAnswer A"));
                run.Do("key Return");
                Assert.Equal("Music|Who sang Thriller?|Michael Jackson|Prince|Madonna|Queen|A", File.ReadAllLines(game.File("4.txt"))[0]);

                run.Do("key Tab");
                Assert.Equal("QuestionNumber", run["EventSystem.selected"]);
                run.Do("key LeftShift Tab", "key LeftShift Tab");
                Assert.Equal("CorrectAnswer", run["EventSystem.selected"]);
            }
        }

        [Fact]
        public void TriviaQuestion_EmptyFieldOrBadAnswerLetter_RefusedAndErrorClears()
        {
            using (var run = new Run())
            using (var game = new RootGame("Trivia"))
            {
                run.Do("open QuestionMaker");
                run.Do(Form("QuestionMaker", game.Name, "QuestionNumber 1", "Category C", "Question Q",
                    "AnswerA a", "AnswerB b", "AnswerC c", "AnswerD d"));
                run.Do("call QuestionMaker.SubmitButton");
                Assert.Equal("\"Error - Fill in all data.\"", run["QuestionMaker.errorText"]);
                run.Do("wait 4");
                Assert.Equal("\"\"", run["QuestionMaker.errorText"]);

                run.Do("type QuestionMaker.CorrectAnswer a", "key Return");
                Assert.Equal("\"Error - Incorrect format at Correct Answer.\"", run["QuestionMaker.errorText"]);
                Assert.False(Directory.Exists(Path.GetDirectoryName(game.File("1.txt"))));
            }
        }

        [Fact]
        public void PictureRound_ImageCopiedAndAnswersWritten_FormClearedButGameName()
        {
            using (var run = new Run())
            using (var game = new RootGame("Pixelate"))
            {
                string image = Media.Png(run.PathOf("pic.png"), 4, 2);
                run.Answers.Enqueue(image);
                run.Do("open PixelateRoundMaker", "call PixelateRoundMaker.OnImageSelect");
                run.Do(Form("PixelateRoundMaker", game.Name, "QuestionNumber 3", "Category Places",
                    "AnswerA Paris", "AnswerB Rome", "AnswerC Oslo", "AnswerD Bern", "CorrectAnswer B"));
                run.Do("key Return");

                Assert.Equal(File.ReadAllBytes(image), File.ReadAllBytes(game.File("3.png")));
                Assert.Equal("Places|Paris|Rome|Oslo|Bern|B", File.ReadAllLines(game.File("3.txt"))[0]);
                Assert.Equal("input \"" + game.Name + "\"", run["PixelateRoundMaker.GameName"]);
                Assert.Equal("input \"\"", run["PixelateRoundMaker.Category"]);
                Assert.Equal("button (hidden)", run["PixelateRoundMaker.SubmitBtn"]);
            }
        }

        [Fact]
        public void PictureRound_NoImageEmptyFieldsUnreadablePickAndBadLetter_Refused()
        {
            using (var run = new Run())
            using (var game = new RootGame("Pixelate"))
            {
                run.Do("open PixelateRoundMaker", "call PixelateRoundMaker.SubmitButton");
                Assert.Equal("\"Error - Please Select an Image\"", run["PixelateRoundMaker.errorText"]);
                run.Do("key Return");
                Assert.Equal("\"Error - Fill in all data.\"", run["PixelateRoundMaker.errorText"]);

                run.Answers.Enqueue(run.PathOf("missing.png"));
                run.Do("call PixelateRoundMaker.OnImageSelect");
                run.Do(Form("PixelateRoundMaker", game.Name, "QuestionNumber 1", "Category C",
                    "AnswerA a", "AnswerB b", "AnswerC c", "AnswerD d", "CorrectAnswer E"));
                run.Do("call PixelateRoundMaker.SubmitButton");
                Assert.Equal("\"Error - Unable to load image.\"", run["PixelateRoundMaker.errorText"]);

                run.Answers.Enqueue(Media.Png(run.PathOf("pic.png"), 2, 2));
                run.Do("call PixelateRoundMaker.OnImageSelect", "call PixelateRoundMaker.SubmitButton");
                Assert.Equal("\"Error - Incorrect format at Correct Answer.\"", run["PixelateRoundMaker.errorText"]);
                Assert.False(Directory.Exists(Path.GetDirectoryName(game.File("1.txt"))));
            }
        }

        [Fact]
        public void Menus_MakeFoldersShowFirstLogoOrDefault_AndOpenScenes()
        {
            using (var run = new Run())
            {
                run.Do("open TriviaNav");
                Assert.True(Directory.Exists(run.PathOf("SyteTo/Trivia/GameFiles")) && Directory.Exists(run.PathOf("SyteTo/Trivia/AudioGameFiles")));
                Assert.Equal("shown", run["TriviaNav.DefaultLogo"]);
                Assert.Equal("shown", run["TriviaNav.Logo"]);
                run.Do("call TriviaNav.Open PixelateNav", "show");
                Assert.True(Directory.Exists(run.PathOf("SyteTo/Pixelate/GameFiles")));
                Assert.Equal("shown", run["PixelateNav.DefaultLogo"]);

                Media.Png(run.PathOf("SyteTo/BusinessLogo/logo.png"), 200, 100);
                run.Do("open PixelateNav");
                Assert.Equal("image 200x100", run["PixelateNav.logoImage"]);
                Assert.Equal("hidden", run["PixelateNav.DefaultLogo"]);
                Assert.Equal(50f, ((RectTransform)((RawImage)MingoHost.Stage.Field("PixelateNav.logoImage")).transform).sizeDelta.y);
                run.Do("open OnStartupLogo");
                Assert.Equal("image 200x100, aspect 2", run["OnStartupLogo.Screen2LogoImage"]);
            }
        }

        [Fact]
        public void KeyboardNavigation_TabWalksSkippingDisabled_ReturnPresses()
        {
            using (var run = new Run())
            {
                run.Do("open SelectablesControl");
                Assert.Equal("NameInput", run["EventSystem.selected"]);
                run.Do("key Tab", "key Tab");
                Assert.Equal("OkBtn", run["EventSystem.selected"]);
                run.Do("key Return", "key Tab");
                Assert.Equal("OptionToggle", run["EventSystem.selected"]);
                run.Do("key Return", "key Tab");
                Assert.Equal("NameInput", run["EventSystem.selected"]);
                Assert.Equal(new[] { "OkBtn pressed", "EnterKeyButton pressed" }, run.Logs);
            }
        }

        [Fact]
        public void KeyboardNavigation_ShiftTabWrapsBackwards_DisabledEnterButtonNotPressed()
        {
            using (var run = new Run())
            {
                run.Do("open SelectablesControl", "key LeftShift Tab");
                Assert.Equal("OptionToggle", run["EventSystem.selected"]);
                run.Do("key RightShift Tab");
                Assert.Equal("OkBtn", run["EventSystem.selected"]);
                run.Do("key LeftShift Tab", "key LeftShift Tab");
                ((Button)MingoHost.Stage.Field("SelectablesControl.EnterKeyButton")).interactable = false;
                run.Do("key Return");
                Assert.Equal("NameInput", run["EventSystem.selected"]);
                Assert.Empty(run.Logs);
            }
        }

        [Fact]
        public void ShuffleTiming_Logs500ShufflesBetweenStartAndFinish()
        {
            using (var run = new Run())
            {
                run.Do("open tempTest");
                Assert.Equal(502, run.Logs.Count);
                Assert.Equal(new[] { "Start", "test 1" }, run.Logs.Take(2));
                Assert.Equal(new[] { "test 500", "Finish 0" }, run.Logs.Skip(500));
            }
        }
    }
}
