/*
 * Runs the built example.dll as a separate dotnet process for each game. Play writes a script of
 * player commands to the process's standard input, points PERSISTENT_DATA_PATH at this instance's
 * temporary folder, can seed GameData.json there first, and returns everything printed. Tests
 * check the final screen dump, earlier dumps split on the screen marker, ad and analytics lines,
 * or the saved JSON. xUnit builds a new instance for each test, so each test gets its own folder,
 * which Dispose deletes; two Play calls in one test share it, so the second run loads the first
 * run's save.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ixreVel.Tests
{
    /// <summary>
    /// Whole runs from the start: the example runs a script of player commands on a fresh save folder.
    /// </summary>
    public class StartTests : IDisposable
    {
        /// <summary>
        /// Under the default watch mode each click adds the menu's x6, so Crews adds 30 and Win's
        /// ten clicks add 60.
        /// </summary>
        const string Crews = "click btnAddPeople\nclick btnAddPeople\nclick btnAddPeople\nclick btnAddPeople\nclick btnAddPeople\n";
        /// <summary>Sixty more people than any crowd can gather, then a whole round: the player wins.</summary>
        const string Win = Crews + Crews + "click btnStart\nwait 61\n";

        readonly string m_dir = Path.Combine(Path.GetTempPath(), "ixreVel-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Directory.Delete throws on a missing folder, hence the check; the deletion is recursive.
        /// </summary>
        public void Dispose()
        {
            if (Directory.Exists(m_dir))
                Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// Closing standard input ends the script so the game can exit; output is read to the end
        /// before WaitForExit, which keeps a full pipe from blocking the child while the test waits
        /// on it.
        /// </summary>
        string Play(string script, string save = null)
        {
            Directory.CreateDirectory(m_dir);
            if (save != null)
                File.WriteAllText(Path.Combine(m_dir, "GameData.json"), save);
            ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            info.Environment["PERSISTENT_DATA_PATH"] = m_dir;
            using Process process = Process.Start(info);
            process.StandardInput.Write(script);
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }

        static string Last(string output) => output.Split("--- screen").Last();
        JObject Saved => JObject.Parse(File.ReadAllText(Path.Combine(m_dir, "GameData.json")));

        [Fact]
        public void MainMenuOpensWithGoldLevelNameAndCrew()
        {
            string screen = Play("");
            Assert.Contains("Panel/imgGoldBg/txtGold = 0\n", screen);
            Assert.Contains("Panel/txtLv = 第1关", screen);
            Assert.Contains("Panel/inputName [input 玩家]", screen);
            Assert.Contains("Panel/btnAddPeople/txtAddCount = x6", screen);
        }

        [Fact]
        public void RenameIsSavedAndShownOnTheHud()
        {
            string output = Play("type inputName Bob\nclick btnStart\n");
            Assert.Equal("Bob", (string)Saved["playerName"]);
            Assert.Contains("myRank/txtMyName = Bob", Last(output));
        }

        [Fact]
        public void SettingsSwitchMusicAndSoundAndSave()
        {
            // Music and sound are switched off and settings are closed, so both values are saved
            // as 0; the next run loads that save, and one click sets music back to 1.
            string output = Play("click btnSet\nclick btnYinYue\nclick btnYinXiao\nclick btnSet\n");
            Assert.Contains("btnYinYue [button]", output);
            Assert.DoesNotContain("btnYinYue", Last(output));
            Assert.Equal(0, (int)Saved["yinYueValue"]);
            Assert.Equal(0, (int)Saved["yinXiaoValue"]);
            Play("click btnSet\nclick btnYinYue\n");
            Assert.Equal(1, (int)Saved["yinYueValue"]);
        }

        [Fact]
        public void AgreementPrivacyAndFeedbackOpen()
        {
            string output = Play("click btnProtocol\nclick btnPrivacy\nclick btnFeedBack\n");
            Assert.Contains("[LyGames] openUserAgreement", output);
            Assert.Contains("[LyGames] openPrivacyPolicy", output);
            Assert.Contains("Panel/feedBackPanel", Last(output));
        }

        [Fact]
        public void ExtraCrewOnlyForAWatchedVideo()
        {
            // Only the first, watched click counts: none brings the no-video toast and skip brings
            // nothing, so the HUD shows that click's 6.
            string output = Play("click btnAddPeople\nad none\nclick btnAddPeople\nad skip\nclick btnAddPeople\nclick btnStart\n");
            Assert.Contains("[LyGames] showToast 暂无视频广告，请稍后再试", output);
            Assert.Contains("myRank/txtMyPeopleCount = 6\n", Last(output));
        }

        [Fact]
        public void SkinScreenEquipsOwnedSkinsOnly()
        {
            // The second-to-last screen still has skin0 in use after clicking skin2 at 0%; the
            // last shows skin3 in use and skin0 selectable, and skinID 3 is saved.
            string[] screens = Play("click btnSkin\nclick skin2\nclick skin3\n").Split("--- screen");
            Assert.Contains("skin0/txtState = 使用中", screens[^2]);
            Assert.Contains("skin2/txtState = 0%", screens[^1]);
            Assert.Contains("skin3/txtState = 使用中", screens[^1]);
            Assert.Contains("skin0/txtState = 选择", screens[^1]);
            Assert.Equal(3, (int)Saved["skinID"]);
            Assert.DoesNotContain("PanelSkin", Last(Play("click btnSkin\nclick btnBack\n")));
        }

        [Fact]
        public void FirstStartGoesStraightToTheRoundLaterThroughThePreRoundScreen()
        {
            // The first start goes straight into the round and clears isNewPlayer in the save, so
            // the second run's start shows PanelOpenJu and no timer.
            Assert.Contains("txtTime = 01:00", Last(Play("click btnStart\n")));
            Assert.False((bool)Saved["isNewPlayer"]);
            string screen = Last(Play("click btnStart\n"));
            Assert.Contains("PanelOpenJu/Panel/btnAD [button]", screen);
            Assert.DoesNotContain("txtTime", screen);
        }

        [Fact]
        public void PreRoundBonusNeedsTheBoxTickedAndTheVideoWatched()
        {
            const string old = "{ \"isNewPlayer\": false }";
            // With skip, start stays on PanelOpenJu; with one btnAD click, start gives the plain
            // 10 after ten seconds, while two clicks give the bonus: 10 plus 6 for the crew kind,
            // 15 for speed.
            string output = Play("click btnStart\nad skip\nclick btnStart\n", old);
            Assert.Contains("PanelOpenJu/Panel/btnStart", Last(output));
            output = Play("click btnStart\nclick btnAD\nclick btnStart\nwait 10\n", old);
            Assert.Contains("myRank/txtMyPeopleCount = 10\n", Last(output));
            // The bonus is picked at random: play until both kinds (crew, speed) have been seen.
            bool[] seen = new bool[2];
            for (int i = 0; i < 20 && !(seen[0] && seen[1]); i++)
            {
                output = Play("click btnStart\nclick btnAD\nclick btnAD\nclick btnStart\nwait 10\n", old);
                bool crew = output.Contains("txtAdd = 开局增加6个人");
                seen[crew ? 0 : 1] = true;
                Assert.Contains("myRank/txtMyPeopleCount = " + (crew ? 16 : 15) + "\n", Last(output));
            }
            Assert.True(seen[0] && seen[1]);
        }

        [Fact]
        public void HudCountsDownAndRanksTheCrowds()
        {
            // The timer reads 00:54 and then 00:49, five seconds apart; the dump shows the title's
            // line break as backslash-n.
            string[] screens = Play("click btnStart\nwait 5\nwait 5\n").Split("--- screen");
            Assert.Contains("txtTime = 00:54", screens[^2]);
            Assert.Contains("txtTime = 00:49", screens[^1]);
            Assert.Contains("rank/rank1/txtPeopleCount", screens[^1]);
            Assert.Contains("Titles/title0/txtTitle = 玩家\\n10", screens[^1]);
            Assert.Matches("myRank/txtMyRank = [1-6]\n", screens[^1]);
        }

        [Fact]
        public void WinnerSeesPlacesAndGoldAndGoesUpALevel()
        {
            // Winning pays 200, 100 and 50 by place; the video offer is three times first place,
            // 600; level 1 is finished and level 2 is saved.
            string output = Play(Win);
            string screen = Last(output);
            Assert.Contains("myRank/txtRank = 1\n", screen);
            Assert.Contains("rank1/txtName = 玩家", screen);
            Assert.Contains("rank1/txtGold = +200", screen);
            Assert.Contains("rank2/txtGold = +100", screen);
            Assert.Contains("rank3/txtGold = +50", screen);
            Assert.Contains("txtADGoldCount = +600", screen);
            Assert.Contains("[LyAnalytics] finishLevel 1", output);
            Assert.Equal(2, (int)Saved["currentLV"]);
        }

        [Fact]
        public void TripleGoldForAVideoThenSkinProgressStepsByTwenty()
        {
            // Skip pays nothing and watch pays the 600; skin 2's progress shows 20% and is saved
            // at 40 after btnADAdd, in steps of twenty.
            string output = Play(Win + "ad skip\nclick btnADLingQu\nad watch\nclick btnADLingQu\nclick btnADAdd\nwait 1\n");
            Assert.Contains("txtSld = 20%", output);
            Assert.Equal(600, (int)Saved["golds"]);
            Assert.Equal(40, (int)Saved["SkinList"][2]);
            Assert.Contains("txtLv = 第2关", Last(output));
        }

        [Fact]
        public void SkinProgressUnlocksAtHundredThenPaysGold()
        {
            // Skin 2 is seeded at 80, so the win brings it to 100 and unlocking equips it; the
            // second win, reached through PanelOpenJu, pays 200 again and btnADAddGold adds 500,
            // for 900 at level 3.
            string output = Play(Win + "click btnLingQu\nclick btnADUnLock\n" + Crews + Crews + "click btnStart\nclick btnStart\nwait 61\nclick btnLingQu\nclick btnADAddGold\n",
                "{ \"SkinList\": [100,100,80,100,100,100,100,100,100] }");
            // The last dump before the echoed click is the screen the click was made on.
            Assert.Contains("btnADUnLock [button]", output.Split("> click btnADUnLock")[0].Split("--- screen").Last());
            Assert.Equal(100, (int)Saved["SkinList"][2]);
            Assert.Equal(2, (int)Saved["skinID"]);
            Assert.Equal(200 + 200 + 500, (int)Saved["golds"]);
            Assert.Contains("txtLv = 第3关", Last(output));
        }

        [Fact]
        public void ExpressAdsOpenWithTheSameRectAndCloseWithTheirScreens()
        {
            string output = Play(Crews + Crews + "click btnStart\nclick btnAD\nclick btnStart\nwait 61\nclick btnLingQu\nclick btnBack\n", "{ \"isNewPlayer\": false }");
            string[] lines = output.Split('\n');
            // Each of the three opens uses the same rectangle and is matched by one close and one
            // load, counted as exact whole lines.
            Assert.Equal(3, lines.Count(l => l == "[LyAds] openExpressAd express 833 266 83 555"));
            Assert.Equal(3, lines.Count(l => l == "[LyAds] closeAd express"));
            Assert.Equal(3, lines.Count(l => l == "[LyAds] loadExpressAd express 833 266"));
        }
    }
}
