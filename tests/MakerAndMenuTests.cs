/*
 * Covers the trivia question maker and the picture-round maker, which save one game's questions as
 * numbered files in a folder per game. Their refusal messages come first in a set order: missing
 * image, unreadable image, empty fields, a bad answer letter. A refused entry makes no folder. It
 * also checks the menus, which create the game folders and show a business logo or a default one.
 * Keyboard navigation, where Tab and Shift+Tab walk the selectables and Return presses a button,
 * is covered too, as is the shuffle timing scene's log.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace MingoTests
{
    public class MakerAndMenuTests
    {
        /// <summary>A file of game "Quiz" of the trivia or picture-round maker, in the game folders its menu makes.</summary>
        static string Game(Run run, string kind, string name) => run.PathOf("SyteTo/" + kind + "/GameFiles/Quiz/" + name);

        /// <summary>
        /// Turns "Field text" pairs into typing steps, split at the first space only, so "Question
        /// Who sang Thriller?" types "Who sang Thriller?" into Question; the GameName step always
        /// comes first.
        /// </summary>
        static string[] Form(string maker, string game, params string[] fields) =>
            fields.Select(f => "type " + maker + "." + f.Split(' ', 2)[0] + " " + f.Split(' ', 2)[1]).Prepend("type " + maker + ".GameName " + game).ToArray();

        [Fact]
        public void TriviaQuestion_WrittenAsOneFilePerQuestion_TabWalksTheFields()
        {
            using (var run = new Run())
            {
                // The maker opened from its menu starts with GameName selected.
                run.Do("open TriviaNav", "call TriviaNav.Open QuestionMaker");
                Assert.Equal("GameName", run["EventSystem.selected"]);
                run.Do(Form("QuestionMaker", "Quiz", "QuestionNumber 4", "Category Music", "Question Who sang Thriller?",
                    "AnswerA Michael Jackson", "AnswerB Prince", "AnswerC Madonna", "AnswerD Queen", "CorrectAnswer A"));
                // Return submits the form.
                run.Do("key Return");
                // The file is named by question number; its line holds category, question, four
                // answers and letter, joined by "|".
                Assert.Equal("Music|Who sang Thriller?|Michael Jackson|Prince|Madonna|Queen|A", File.ReadAllLines(Game(run, "Trivia", "4.txt"))[0]);

                // After the submit, Tab selects GameName.
                run.Do("key Tab");
                Assert.Equal("GameName", run["EventSystem.selected"]);
                // Two steps back from GameName land on AnswerD, so Shift+Tab wraps from the first
                // field to the end.
                run.Do("key LeftShift Tab", "key LeftShift Tab");
                Assert.Equal("AnswerD", run["EventSystem.selected"]);
            }
        }

        [Fact]
        public void TriviaQuestion_EmptyFieldOrBadAnswerLetter_RefusedAndErrorClears()
        {
            using (var run = new Run())
            {
                run.Do("open QuestionMaker");
                run.Do(Form("QuestionMaker", "Quiz", "QuestionNumber 1", "Category C", "Question Q",
                    "AnswerA a", "AnswerB b", "AnswerC c", "AnswerD d"));
                // CorrectAnswer is left empty, so the form is refused.
                run.Do("call QuestionMaker.SubmitButton");
                Assert.Equal("\"Error - Fill in all data.\"", run["QuestionMaker.errorText"]);
                // The error clears itself after a few seconds.
                run.Do("wait 4");
                Assert.Equal("\"\"", run["QuestionMaker.errorText"]);

                // Only a capital letter is taken, so "a" is refused.
                run.Do("type QuestionMaker.CorrectAnswer a", "key Return");
                Assert.Equal("\"Error - Incorrect format at Correct Answer.\"", run["QuestionMaker.errorText"]);
                // A refused question makes no game folder at all.
                Assert.False(Directory.Exists(Path.GetDirectoryName(Game(run, "Trivia", "1.txt"))));
            }
        }

        [Fact]
        public void PictureRound_ImageCopiedAndAnswersWritten_FormClearedButGameName()
        {
            using (var run = new Run())
            {
                string image = Media.Png(run.PathOf("pic.png"), 4, 2);
                // The queued path is the image that OnImageSelect takes.
                run.Answers.Enqueue(image);
                run.Do("open PixelateNav", "call PixelateNav.Open PixelateRoundMaker", "call PixelateRoundMaker.OnImageSelect");
                run.Do(Form("PixelateRoundMaker", "Quiz", "QuestionNumber 3", "Category Places",
                    "AnswerA Paris", "AnswerB Rome", "AnswerC Oslo", "AnswerD Bern", "CorrectAnswer B"));
                run.Do("key Return");

                // The picked image is copied byte for byte, named by question number.
                Assert.Equal(File.ReadAllBytes(image), File.ReadAllBytes(Game(run, "Pixelate", "3.png")));
                // Picture rounds have no question text: the line holds category, four answers and
                // letter.
                Assert.Equal("Places|Paris|Rome|Oslo|Bern|B", File.ReadAllLines(Game(run, "Pixelate", "3.txt"))[0]);
                // After a submit every field but GameName is cleared, and the submit button is
                // hidden.
                Assert.Equal("input \"Quiz\"", run["PixelateRoundMaker.GameName"]);
                Assert.Equal("input \"\"", run["PixelateRoundMaker.Category"]);
                Assert.Equal("button (hidden)", run["PixelateRoundMaker.SubmitBtn"]);
            }
        }

        [Fact]
        public void PictureRound_NoImageEmptyFieldsUnreadablePickAndBadLetter_Refused()
        {
            using (var run = new Run())
            {
                // With no image picked, the missing image is reported first.
                run.Do("open PixelateRoundMaker", "call PixelateRoundMaker.SubmitButton");
                Assert.Equal("\"Error - Please Select an Image\"", run["PixelateRoundMaker.errorText"]);
                // Return then reports the empty fields.
                run.Do("key Return");
                Assert.Equal("\"Error - Fill in all data.\"", run["PixelateRoundMaker.errorText"]);

                // A path with no file behind it is picked.
                run.Answers.Enqueue(run.PathOf("missing.png"));
                run.Do("call PixelateRoundMaker.OnImageSelect");
                run.Do(Form("PixelateRoundMaker", "Quiz", "QuestionNumber 1", "Category C",
                    "AnswerA a", "AnswerB b", "AnswerC c", "AnswerD d", "CorrectAnswer E"));
                run.Do("call PixelateRoundMaker.SubmitButton");
                // The unreadable image is reported before the bad letter E.
                Assert.Equal("\"Error - Unable to load image.\"", run["PixelateRoundMaker.errorText"]);

                run.Answers.Enqueue(Media.Png(run.PathOf("pic.png"), 2, 2));
                run.Do("call PixelateRoundMaker.OnImageSelect", "call PixelateRoundMaker.SubmitButton");
                // With a readable image, the letter E is refused.
                Assert.Equal("\"Error - Incorrect format at Correct Answer.\"", run["PixelateRoundMaker.errorText"]);
                Assert.False(Directory.Exists(Path.GetDirectoryName(Game(run, "Pixelate", "1.txt"))));
            }
        }

        [Fact]
        public void Menus_MakeFoldersShowFirstLogoOrDefault_AndOpenScenes()
        {
            using (var run = new Run())
            {
                // Opening a menu creates its game folders.
                run.Do("open TriviaNav");
                Assert.True(Directory.Exists(run.PathOf("SyteTo/Trivia/GameFiles")) && Directory.Exists(run.PathOf("SyteTo/Trivia/AudioGameFiles")));
                // With no logo file, the default logo is shown.
                Assert.Equal("shown", run["TriviaNav.DefaultLogo"]);
                Assert.Equal("shown", run["TriviaNav.Logo"]);
                run.Do("call TriviaNav.Open PixelateNav", "show");
                Assert.True(Directory.Exists(run.PathOf("SyteTo/Pixelate/GameFiles")));
                Assert.Equal("shown", run["PixelateNav.DefaultLogo"]);

                // A logo file in BusinessLogo replaces the default in every menu opened after it.
                Media.Png(run.PathOf("SyteTo/BusinessLogo/logo.png"), 200, 100);
                run.Do("open PixelateNav");
                Assert.Equal("image 200x100", run["PixelateNav.logoImage"]);
                Assert.Equal("hidden", run["PixelateNav.DefaultLogo"]);
                // The 200x100 logo is drawn 50 units high.
                Assert.Equal(50f, ((RectTransform)((RawImage)MingoHost.Stage.Field("PixelateNav.logoImage")).transform).sizeDelta.y);
                run.Do("open OnStartupLogo");
                // The startup screen keeps the logo's aspect ratio: 200 / 100 gives 2.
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
                // Two Tabs from NameInput reach OkBtn, passing over what is disabled.
                run.Do("key Tab", "key Tab");
                Assert.Equal("OkBtn", run["EventSystem.selected"]);
                // Return presses the selected OkBtn.
                run.Do("key Return", "key Tab");
                Assert.Equal("OptionToggle", run["EventSystem.selected"]);
                // Return on the toggle presses EnterKeyButton instead, and Tab from the toggle
                // wraps to NameInput.
                run.Do("key Return", "key Tab");
                Assert.Equal("NameInput", run["EventSystem.selected"]);
                EventSystem.current.SetSelectedGameObject(null); // a click on empty space
                // With nothing selected, Return presses EnterKeyButton as well.
                run.Do("key Return");
                Assert.Equal(new[] { "OkBtn pressed", "EnterKeyButton pressed", "EnterKeyButton pressed" }, run.Logs);
            }
        }

        [Fact]
        public void KeyboardNavigation_ShiftTabWrapsBackwards_DisabledEnterButtonNotPressed()
        {
            using (var run = new Run())
            {
                // Shift+Tab from the first selectable wraps to the last.
                run.Do("open SelectablesControl", "key LeftShift Tab");
                Assert.Equal("OptionToggle", run["EventSystem.selected"]);
                // RightShift works like LeftShift.
                run.Do("key RightShift Tab");
                Assert.Equal("OkBtn", run["EventSystem.selected"]);
                run.Do("key LeftShift Tab", "key LeftShift Tab");
                ((Button)MingoHost.Stage.Field("SelectablesControl.EnterKeyButton")).interactable = false;
                // A disabled EnterKeyButton is not pressed, and the selection stays on NameInput.
                run.Do("key Return");
                Assert.Equal("NameInput", run["EventSystem.selected"]);
                Assert.Empty(run.Logs);
            }
        }

        [Fact]
        public void ShuffleTiming_Logs500ShufflesBetweenStartAndFinishWithTheirTime()
        {
            using (var run = new Run())
            {
                run.Do("open tempTest");
                // "Start", 500 "test" lines and "Finish" give 502 lines.
                Assert.Equal(502, run.Logs.Count);
                Assert.Equal(new[] { "Start", "test 1" }, run.Logs.Take(2));
                Assert.Equal("test 500", run.Logs[500]);
                // The Finish line ends with the elapsed time, parsed after the "Finish " prefix.
                Assert.True(float.Parse(run.Logs[501].Substring("Finish ".Length)) > 0, run.Logs[501]);
            }
        }
    }
}
