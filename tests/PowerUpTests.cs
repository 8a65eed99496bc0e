using System;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The two power-ups and the props suggestion panel, played from a fresh start. After the guide's one shot the
    /// ring holds 4, 2, 1 (the 4 at the aim of screen x 580, the 2 at 500, the 1 at 445), target 5, one of each
    /// power-up in stock.
    /// </summary>
    public class PowerUpTests
    {
        const string Guide = "wait 5\nclick btn_play\nwait 6\ntap 540 1400\nwait 8\n";
        const string Main = "UIGameMain/";
        const string BombNum = "bomb/bomb_num_bg/bomb_num: ";
        const string HammerNum = "skill_hammer/hammer_num_bg/hammer_num: ";

        static string[] Dumps(string output)
        {
            Assert.DoesNotContain("Exception", output);
            return output.Split(new[] { "--- dump ---" }, StringSplitOptions.None).Skip(1).ToArray();
        }

        static string Ring(string dump)
        {
            return string.Join(",", dump.Split('\n').Where(l => l.Contains("/furit/fruit/root/icon"))
                .Select(l => l.Substring(l.LastIndexOf('<'))));
        }

        [Fact]
        public void MagicWandRaisesFruitsAndUsesStockThenRewardVideoGivesOne()
        {
            // The hammer first takes the 4 away, so raising the 2 and the 1 does not reach the target.
            var output = PlayerRun.Run(Guide + "click btn_hammer\nwait 1\ntap 580 1400\nwait 3\n"
                + "click btn_bomb\nwait 0.5\ndump\nwait 4\ndump\n"
                + "click btn_bomb\nwait 0.5\ndump\nclick btn_reward\nwait 0.5\ndump\n", debug: true);
            var d = Dumps(output);

            Assert.Contains("UIPopupPanel/prompt_popup/txt_title <txt_mofabang>", d[0]);
            Assert.Equal("<fruit_02>,<fruit_01>", Ring(d[0]));
            Assert.Contains(BombNum + "\"x1\"", d[0]);
            Assert.Equal("<fruit_03>,<fruit_02>", Ring(d[1]));
            Assert.DoesNotContain(BombNum, d[1]);
            // The ring's angle total (logged by the game) grows with the raised fruits: 2, 1 = 18.6 became 3, 2.
            Assert.Contains("总角度为：21.5<", output);
            // None in stock: the video plays, then the reward panel offers one, given on closing it.
            Assert.Contains("UIRewardProps/panel/txt_num: \"+1\"", d[2]);
            Assert.Contains("UIRewardProps/panel/icon <Skill1>", d[2]);
            Assert.Contains(BombNum + "\"x1\"", d[3]);
            Assert.DoesNotContain("UIRewardProps", d[3]);
        }

        [Fact]
        public void MagicWandOnEmptyRingShowsToast()
        {
            var d = Dumps(PlayerRun.Run(Guide + "click duck\nclick AddHammer\nclick AddHammer\nclick SRDebugClose\n"
                + "click btn_hammer\nwait 1\ntap 580 1400\nwait 3\nclick btn_hammer\nwait 1\ntap 500 1400\nwait 3\n"
                + "click btn_hammer\nwait 1\ntap 445 1400\nwait 3\nclick btn_bomb\nwait 0.2\ndump\n", debug: true));

            Assert.Equal("", Ring(d[0]));
            Assert.Contains("/banner/label: \"场上没有可以消除的水果\"", d[0]);
            Assert.Contains(BombNum + "\"x1\"", d[0]);
        }

        [Fact]
        public void HammerSmashesTheAimedFruitAndMergesAcrossTheGapAMissKeepsStock()
        {
            // A 2 shot beside the 4 makes the ring 2, 4, 2, 1.
            var d = Dumps(PlayerRun.Run(Guide + "click duck\nclick FruitID+\nclick FruitID+\nclick ChangeFruit\n"
                + "click SRDebugClose\nwait 1\ntap 720 1400\nwait 4\n"
                + "click btn_hammer\nwait 1\ndump\ntap 540 300\nwait 2\ndump\n"
                + "click btn_hammer\nwait 1\ntap 600 1400\nwait 4\ndump\n", debug: true));

            Assert.Contains(Main + "bottom/skill_hammer/hammer/hammer <hammer>", d[0]);
            Assert.DoesNotContain("hammer/hammer <hammer>", d[1]);
            Assert.Contains(HammerNum + "\"x1\"", d[1]);
            Assert.Equal("<fruit_02>,<fruit_01>", Ring(d[1]));
            Assert.Contains("fruit_6/fruit/root/icon <fruit_04>", d[1]);
            // The 4 is gone and the two 2s it parted became a 3.
            Assert.DoesNotContain("<fruit_04>", d[2]);
            Assert.Contains("fruit_7/fruit/root/icon <fruit_03>", d[2]);
            Assert.DoesNotContain(HammerNum, d[2]);
        }

        [Fact]
        public void PropsPanelOpensAfterIdleTimeGiveUpClosesItUseUsesTheShownPowerUp()
        {
            // A 3 and a 6 shot onto the ring make five kinds: 1, 2, 3, 4, 6.
            const string shoot3 = "click duck\nclick FruitID+\nclick FruitID+\nclick FruitID+\nclick ChangeFruit\nclick SRDebugClose\nwait 0.5\ntap 720 1400\nwait 3\n";
            var d = Dumps(PlayerRun.Run(Guide + "click btn_close\n" + shoot3 + shoot3
                + "wait 30\ndump\nclick btn_giveup\nwait 1\ndump\nwait 30\ndump\nclick btn_use\nwait 4\ndump\n", debug: true));

            // The panel picks one of the two at random; "use" then uses that one.
            const string panel = "UIPropsUse/panel/";
            Assert.True(d[0].Contains(panel + "bomb <Skill1>") != d[0].Contains(panel + "hammer <Skill2>"));
            Assert.Contains(panel + "spot_num/txt_num_obj/txt_num: \"x1\"", d[0]);
            Assert.DoesNotContain("UIPropsUse", d[1]);
            Assert.Contains(panel + "btn_use [button]", d[2]);
            bool wand = d[2].Contains(panel + "bomb <Skill1>");
            Assert.DoesNotContain("UIPropsUse", d[3]);
            if (wand)
                Assert.DoesNotContain(BombNum, d[3]);
            else
                Assert.Contains("skill_hammer/hammer/hammer <hammer>", d[3]);

            // The hammer takes the 4 and the magic wand raises the 2 and the 1; a 1, a 6 and an 8 shot make the five
            // kinds 1, 2, 3, 6, 8 only when the raised fruits count as their new kinds.
            Func<int, string> shoot = n => "click duck\n" + string.Concat(Enumerable.Repeat("click FruitID+\n", n))
                + "click ChangeFruit\nclick SRDebugClose\nwait 0.5\ntap 720 1400\nwait 3\n";
            d = Dumps(PlayerRun.Run(Guide + "click btn_close\nclick btn_hammer\nwait 1\ntap 580 1400\nwait 3\nclick btn_bomb\nwait 4.5\n"
                + shoot(1) + shoot(5) + shoot(2) + "wait 30\ndump\n", debug: true));
            Assert.Equal("<fruit_03>,<fruit_02>", Ring(d[0]));
            Assert.Contains("/fruit/root/icon <fruit_08>", d[0]);
            Assert.Contains(panel + "btn_use [button]", d[0]);
        }
    }
}
