/*
 * Drives the game inside this process: the static constructor points saves at a fresh temporary
 * folder, creates MainManager and runs an empty script. Tests then open screens through UIManager,
 * set fields of the shared GameData and HB_JsonData, and feed ConsolePlayer scripts of clicks,
 * waits and ad modes, with Run capturing the printed screen dumps and ad or analytics lines. The
 * singletons, LyAds.videoMode and Time.timeScale outlive each test, so tests set the values they
 * check against.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace ixreVel.Tests
{
    /// <summary>
    /// In process, as other code would: screens opened through UIManager, frames and clicks through the
    /// stand-in player. One class, since the game's singletons are shared.
    /// </summary>
    public class ScreensTests
    {
        /// <summary>
        /// The variable has to be set before MainManager exists, because
        /// Application.persistentDataPath reads it on each call; the new Guid keeps saves from
        /// earlier runs out.
        /// </summary>
        static ScreensTests()
        {
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "ixreVel-" + Guid.NewGuid().ToString("N")));
            new GameObject("MainManager").AddComponent<MainManager>();
            Run("");
        }

        static GameData Data => Singleton<DataManager>.Instance.data;
        static HB_JsonData HB => Singleton<HB_DataManager>.Instance.data;
        static GameCtrl Game => GameCtrl.Instance;

        /// <summary>
        /// Console.Out is put back in finally, so a script that throws does not leave later output
        /// captured; the result holds all that the player and the lygame calls printed.
        /// </summary>
        static string Run(string script)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                ConsolePlayer.Run(new StringReader(script));
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        /// <summary>
        /// A missing node, or one without a Text, ends in a NullReferenceException rather than an
        /// assertion failure.
        /// </summary>
        static string TextAt(BasePanel panel, string path) => panel.m_myTran.Find(path).GetComponent<Text>().text;

        [Fact]
        public void SettingsMuteAndUnmuteTheMusic()
        {
            // One music click mutes the source; a second click and closing settings unmute it and
            // leave the saved value at 1.
            Run("click btnSet\nclick btnYinYue\n");
            Assert.True(ToolsManager.Instance.GetComponent<AudioSource>().mute);
            Run("click btnYinYue\nclick btnSet\n");
            Assert.False(ToolsManager.Instance.GetComponent<AudioSource>().mute);
            Assert.Equal(1, Data.yinYueValue);
        }

        [Fact]
        public void ShieldForAWatchedVideoLastsTenSeconds()
        {
            UIManager.Instance.ShowPanel<PanelGame>();
            // With skip the video closes unrewarded, so no shield; after a watch the shield still
            // holds at 9.9 s and is gone by 10.1 s.
            Run("ad skip\nclick btnADDun\n");
            Assert.False(Game.AllScriptList[0].isWuDi);
            Run("ad watch\nclick btnADDun\nwait 9.9\n");
            Assert.True(Game.AllScriptList[0].isWuDi);
            Run("wait 0.2\n");
            Assert.False(Game.AllScriptList[0].isWuDi);
            UIManager.Instance.HidePanel<PanelGame>();
        }

        [Fact]
        public void LoserIsRankedByCrowdGetsGoldByPlaceAndKeepsTheLevel()
        {
            // With every speed at zero the asserted order follows the people added: entries 3 and
            // 5 with two each, 0 with one, then 1, 2 and 4 in list order.
            Game.Info();
            foreach (PlayerBase player in Game.AllScriptList)
                player.speed = 0;
            Game.AllScriptList[3].AddPeople(2);
            Game.AllScriptList[5].AddPeople(2);
            Game.AllScriptList[0].AddPeople(1);
            Data.golds = 0;
            Data.currentLV = 1;
            UIManager.Instance.ShowPanel<PanelGame>();
            Game.StartGame();
            // Sixty-one seconds outlast the round, so the clock stands at 0, failLevel is reported
            // for level 1 and third place pays +50.
            string output = Run("wait 61\n");
            Assert.Equal(new[] { 3, 5, 0, 1, 2, 4 }, Game.RankArray.Select(p => Game.AllScriptList.IndexOf(p)));
            Assert.Equal(0, Game.AllTime);
            Assert.Contains("[LyAnalytics] failLevel 1", output);
            Assert.Contains("myRank/txtRank = 3\n", output);
            Assert.Contains("myRank/txtGold = +50\n", output);
            output = Run("click btnLingQu\n");
            Assert.Equal(50, Data.golds);
            Assert.Equal(1, Data.currentLV);
            Assert.DoesNotContain("PanelJieSuan", output.Split("--- screen").Last());
            Assert.Contains("PanelMain/Panel/txtLv = 第1关", output);
        }

        [Fact]
        public void CoinsForAVideoWhileTimeIsPaused()
        {
            // coinsCount is a string; at car level 1 the panel offers 2000 and pauses time while
            // open.
            Data.currentCanBuyCarLv = 1;
            Data.coinsCount = "123";
            PanelGetCoin panel = UIManager.Instance.ShowPanel<PanelGetCoin>();
            Assert.Equal("2000", TextAt(panel, "bg/txtCoins"));
            Assert.Equal(0, Time.timeScale);
            // Skip pays nothing; watch turns 123 into 2123 and resumes time, and closing a
            // reopened panel pays nothing more.
            Run("ad skip\nclick btnGet\n");
            Assert.Equal("123", Data.coinsCount);
            Run("ad watch\nclick btnGet\n");
            Assert.Equal("2123", Data.coinsCount);
            Assert.Equal(1, Time.timeScale);
            panel = UIManager.Instance.ShowPanel<PanelGetCoin>();
            Run("click PanelGetCoin/bg/btnClose\n");
            // Object's bool conversion turns false once the panel's GameObject is destroyed, which
            // is how a closed panel is detected.
            Assert.False(panel.m_myTran.gameObject);
            Assert.Equal("2123", Data.coinsCount);
        }

        [Fact]
        public void LevelUpPaysTheLevelsCoinReward()
        {
            Data.PlayerLV = 2;
            Data.coinsCount = "0";
            PanelLvUp panel = UIManager.Instance.ShowPanel<PanelLvUp>();
            Assert.Equal("2000", TextAt(panel, "bg/txtCoins"));
            // The level 3 text is read through the first panel reference, so the open panel is
            // updated in place; btnSure then pays the 8000 into a count of 0.
            Data.PlayerLV = 3;
            UIManager.Instance.ShowPanel<PanelLvUp>();
            Assert.Equal("8000", TextAt(panel, "bg/txtCoins"));
            Run("click PanelLvUp/bg/btnSure\n");
            Assert.Equal("8000", Data.coinsCount);
            Assert.False(panel.m_myTran.gameObject);
        }

        [Fact]
        public void NewPlantShowsItsConfigAndClosesIntoARedEnvelope()
        {
            // At plant level 2 the panel shows interval 1.4, attack 25 and sprite 1; closing it
            // opens PanelRedEnvelope, whose open button adds 1 to 5 to a total of 0.
            Data.currentPlayerLV = 2;
            HB.TotleRedMoney = 0;
            PanelGetNewPlant panel = UIManager.Instance.ShowPanel<PanelGetNewPlant>();
            Assert.Equal("仙人掌", TextAt(panel, "bg/txtName"));
            Assert.Equal("攻击间隔：1.4", TextAt(panel, "bg/txtInterval"));
            Assert.Equal("攻击力：25", TextAt(panel, "bg/txtAttack"));
            Assert.Equal("1", panel.m_myTran.Find("bg/imgPlant").GetComponent<Image>().overrideSprite.name);
            string output = Run("click PanelGetNewPlant/bg/btnClose\nclick PanelRedEnvelope/obtainUI/btnOpen\n");
            Assert.InRange(HB.TotleRedMoney, 1, 5);
            Assert.Contains("PanelRedEnvelope/Show/CurTxt = +" + HB.TotleRedMoney.ToString("0.00") + "%", output);
            Assert.Equal(1, Time.timeScale);
            Assert.DoesNotContain("PanelRedEnvelope", Run("click PanelRedEnvelope/Show/btnSure\n").Split("--- screen").Last());
        }

        [Fact]
        public void CarUpgradeForAWatchedVideo()
        {
            Data.currentCanBuyCarLv = 1;
            PanelGetLvUpCar panel = UIManager.Instance.ShowPanel<PanelGetLvUpCar>();
            Assert.Equal("1", TextAt(panel, "bg/txtCarLv"));
            // videoMode persists between Run calls, so the watch set after the skipped click
            // applies to the next click, which raises level 1 to 2 and closes the panel.
            Run("ad skip\nclick btnUP\nad watch\n");
            Assert.Equal(1, Data.currentCanBuyCarLv);
            Run("click btnUP\n");
            Assert.Equal(2, Data.currentCanBuyCarLv);
            Assert.False(panel.m_myTran.gameObject);
            panel = UIManager.Instance.ShowPanel<PanelGetLvUpCar>();
            Run("click PanelGetLvUpCar/bg/btnClose\n");
            Assert.False(panel.m_myTran.gameObject);
        }

        [Fact]
        public void NewUserRedEnvelopeStageMovesAtHundredAndHoldsAtEleven()
        {
            HB.isNewUser = true;
            HB.TotleRedMoney = 80;
            HB.currentMoneyIndex = 10;
            // closePageCount carries over from other tests, so the last check is relative to the
            // count read here.
            int declines = HB.closePageCount;
            UIManager.Instance.ShowPanel<PanelNewUser>();
            Assert.Equal(0, Time.timeScale);
            string output = Run("click PanelNewUser/obtainUI/btnOpen\n");
            // Worked example: 80 plus the shown 20.00% is exactly 100, and the index goes from 10
            // to 11; a second show at 100 changes neither.
            Assert.Contains("PanelNewUser/Show/CurTxt = +20.00%", output);
            Assert.False(HB.isNewUser);
            Run("click PanelNewUser/Show/btnSure\n");
            Assert.Equal(11, HB.currentMoneyIndex);
            Assert.Equal(100, HB.TotleRedMoney);
            Assert.Equal(1, Time.timeScale);
            UIManager.Instance.ShowPanel<PanelNewUser>();
            Run("click PanelNewUser/obtainUI/btnOpen\nclick PanelNewUser/Show/btnSure\n");
            Assert.Equal(11, HB.currentMoneyIndex);
            Assert.Equal(100, HB.TotleRedMoney);
            UIManager.Instance.ShowPanel<PanelNewUser>();
            Run("click PanelNewUser/obtainUI/btnClose\n");
            Assert.Equal(declines + 1, HB.closePageCount);
        }

        [Fact]
        public void NoviceGuideStepsAndTheThirdStepFifteenSecondsLater()
        {
            HB.isCompleteFirstGuide = false;
            PanelNoviceGuide panel = UIManager.Instance.ShowPanel<PanelNoviceGuide>();
            Transform third = panel.m_myTran.Find("third");
            Assert.Equal(0, Time.timeScale);
            Run("click createBtn\n");
            Assert.True(panel.m_myTran.Find("second").gameObject.activeSelf);
            Assert.Equal(1, Time.timeScale);
            panel.HideSecondStep();
            // After HideSecondStep the third step appears between 14.9 and 15.1 seconds and pauses
            // time again.
            Run("wait 14.9\n");
            Assert.False(third.gameObject.activeSelf);
            Run("wait 0.2\n");
            Assert.True(third.gameObject.activeSelf);
            Assert.Equal(0, Time.timeScale);
            // HideThirdStep resumes time, makes the step's Image transparent and hides its second
            // child rather than the step; reopening shows the third step, not the first.
            panel.HideThirdStep();
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(0, third.GetComponent<Image>().color.a);
            Assert.False(third.GetChild(1).gameObject.activeSelf);
            UIManager.Instance.HidePanel<PanelNoviceGuide>();
            panel = UIManager.Instance.ShowPanel<PanelNoviceGuide>();
            Assert.True(panel.m_myTran.Find("third").gameObject.activeSelf);
            Assert.False(panel.m_myTran.Find("first").gameObject.activeSelf);
            UIManager.Instance.HidePanel<PanelNoviceGuide>();
            // Time.timeScale is shared, so it is put back to 1 for the tests that run later.
            Time.timeScale = 1;
        }

        [Fact]
        public void KillTipShrinksForOneSecondThenHides()
        {
            PanelGame panel = UIManager.Instance.ShowPanel<PanelGame>();
            GameObject tip = panel.m_myTran.Find("Panel/imgKillTip").gameObject;
            // KillTip(1) shows the tip at scale 2 with sprite 09 on its first child; at 1.0 s it
            // is hidden and back at scale 1.
            panel.KillTip(1);
            Assert.True(tip.activeSelf);
            Assert.Equal(2, tip.transform.localScale.x);
            Assert.Equal("09", tip.transform.GetChild(0).GetComponent<Image>().overrideSprite.name);
            Run("wait 0.9\n");
            Assert.True(tip.activeSelf);
            Run("wait 0.1\n");
            Assert.False(tip.activeSelf);
            Assert.Equal(1, tip.transform.localScale.x);
            UIManager.Instance.HidePanel<PanelGame>();
        }

        [Fact]
        public void NumbersAtTheirBounds()
        {
            NumberCol numbers = Singleton<NumberCol>.Instance;
            // Worked bounds: -1 s clamps to 00:00 and 59.9 s drops its fraction; 10000 switches to
            // 万 with two decimals, 99999999 gives 9999.99万 because 9999.9999 is cut rather than
            // rounded, and 100000000 switches to 亿.
            Assert.Equal("00:00", numbers.FenMiao(-1));
            Assert.Equal("00:59", numbers.FenMiao(59.9f));
            Assert.Equal("01:00", numbers.FenMiao(60));
            Assert.Equal("9999", numbers.NumberFormat(9999));
            Assert.Equal("1.00万", numbers.NumberFormat(10000));
            Assert.Equal("9999.99万", numbers.NumberFormat(99999999));
            Assert.Equal("1.00亿", numbers.NumberFormat(100000000));
        }
    }
}
