/*
 * Checks that opening MingoMain creates the Images folder, lists the playlist and ad folders after
 * Select in its dropdowns, and restores settings saved in PlayerPrefs beforehand.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace MingoTests
{
    public class BingoScreenTests
    {
        [Fact]
        public void BingoScreenStarts_MakesFoldersListsPlaylistsAndAdsAndRestoresSettings()
        {
            using (var run = new Run())
            {
                Directory.CreateDirectory(run.PathOf("SyteTo/Mingo/MingoPlaylists/Rock80s"));
                Directory.CreateDirectory(run.PathOf("SyteTo/Mingo/Images/Ads1"));
                // Set before the screen opens, so the screen must read them when it starts rather
                // than through its inputs.
                PlayerPrefs.SetString("Line", "on");
                PlayerPrefs.SetFloat("mingo_clipLength", 25f);

                run.Do("open MingoMain");

                Assert.True(Directory.Exists(run.PathOf("SyteTo/Mingo/Images")));
                Assert.Equal("0 [Select | Rock80s]", run["MingoMain.myDropDown"]);
                Assert.Equal("0 [Select | Ads1]", run["MingoMain.myAdDropDown"]);
                Assert.Equal("shown", run["MingoMain.DefaultLogo"]);
                Assert.Equal("on", run["MingoMain.Line"]);
                Assert.Equal("input \"25\"", run["MingoMain.clipLengthInput"]);
                Assert.Equal("\"0\"", run["MingoMain.countText"]);
            }
        }
    }
}
