using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Xunit;

namespace Tests
{
    // The play jobs on a first run: the guide, aim and shoot, reaching targets, losing a round.
    public class PlayTests
    {
        // First run: the guide-money panel's play, the guide popup, the guide ring (1,2,3,2,1 from head to tail).
        const string Guide = "wait 5\nclick btn_play\nwait 4\n";
        // The guide's one shot goes onto the head whatever is tapped: 1+1, +2, +3 leave 4,2,1.
        const string GuideShot = "tap 540 1200\nwait 5\n";

        // A tap aiming from the ring centre at this ring angle (degrees, 0 up, positive to the left).
        static string Tap(double deg)
        {
            double r = deg * Math.PI / 180;
            return string.Format(CultureInfo.InvariantCulture, "tap {0:0} {1:0}\n", 540 - 400 * Math.Sin(r), 960 + 400 * Math.Cos(r));
        }

        // The debug options panel's next-fruit change (the preview is random otherwise): FruitID from..to, ChangeFruit.
        static string NextFruit(int from, int to)
        {
            var s = new StringBuilder();
            for (int i = from; i != to; i += Math.Sign(to - from)) s.Append(to > from ? "click FruitID+\n" : "click FruitID-\n");
            return s.Append("click ChangeFruit\n").ToString();
        }

        static string[] Dumps(string output)
        {
            return output.Split(new[] { "--- dump ---" }, StringSplitOptions.None).Skip(1)
                .Select(d => d.Substring(0, d.IndexOf("--- end ---", StringComparison.Ordinal))).ToArray();
        }

        static string[] Ring(string dump)
        {
            return dump.Split('\n').Where(l => l.Contains("/UIGameMain/Items/")).Select(l => l.Substring(l.LastIndexOf('<'))).ToArray();
        }

        [Fact]
        public void GuidePlaysPopupThenGuideRingWithFingerAndItsShotMergesInto4()
        {
            var output = PlayerRun.Run("wait 5\nclick btn_play\nwait 1.5\ndump\nwait 2.5\ndump\n" + GuideShot + "dump\nwait 20\ndump\n", debug: true);
            var d = Dumps(output);

            Assert.Contains("UIPopupPanel/prompt_popup/txt_title <txt_wanfazhiyin>", d[0]);
            // The five guide fruits, the preview shot, and the finger.
            Assert.Equal(new[] { "<fruit_01>", "<fruit_02>", "<fruit_03>", "<fruit_02>", "<fruit_01>", "<fruit_01>" }, Ring(d[1]));
            Assert.Contains("UIGameMain/fxcenter/finger <guide_finger>", d[1]);
            // 4,2,1 stay, plus the next shot; the finger is gone, the first target (5) is set, the newbie envelope asked for.
            Assert.Equal(new[] { "<fruit_01>", "<fruit_01>", "<fruit_02>", "<fruit_04>" }, Ring(d[2]).OrderBy(x => x).ToArray());
            Assert.DoesNotContain("fxcenter/finger", d[2]);
            Assert.Contains("当前目标水果ID5", output);
            Assert.Contains("[OnGuideCombineComplete]", output);
            Assert.Contains("UIGameMain/fxtop/fx_crab/crab [button]", d[3]);
        }

        [Fact]
        public void DownShowsAimDotsReleaseFiresOntoTheAimedFruitAndTheChainMerges()
        {
            // Aim at the ring's tail 1: the shot lands beside it, 1+1 -> 2, +2 -> 3 (ring 4,3). The tap at once after
            // the release falls while the shot is merging, which IsTouch refuses.
            var output = PlayerRun.Run(Guide + GuideShot + "down 456 1351\ndump\nup\n" + Tap(12) + "wait 1.2\ndump\n");
            var d = Dumps(output);
            var afterGuide = output.Substring(output.IndexOf("> down", StringComparison.Ordinal));

            Assert.Equal(12, d[0].Split('\n').Count(l => l.Contains("UIGameMain/point/points/b_") && l.EndsWith("<dot>")));
            Assert.Single(afterGuide.Split('\n'), l => l == "Audio play fire");
            Assert.DoesNotContain("points/b_", d[1]);
            Assert.Equal(new[] { "<fruit_01>", "<fruit_03>", "<fruit_04>" }, Ring(d[1]).OrderBy(x => x).ToArray());
            // Two merges: score prompts, the combo 2 prompt, its title and sound.
            Assert.Contains("/txt_score: \"+2\"", d[1]);
            Assert.Contains("/number <txt_a002>", d[1]);
            Assert.Contains("UIGameMain/title_combo/en_icon <txt_good>", d[1]);
            Assert.Contains("Audio play two", afterGuide);
        }

        [Fact]
        public void ReachingTargetsOpensSuccessPanelSetsNextTargetAndCountsTheWatermelon()
        {
            // The newbie envelope is taken; a 4 shot onto the ring's 4 makes the target 5; then 5..9 onto the last
            // merged fruit (where it settled). The combo envelope then the watermelon's super envelope are taken.
            var s = new StringBuilder(Guide + GuideShot + "click btn_receive\nwait 3\nclick duck\n" + NextFruit(0, 4) + Tap(-8.6) + "wait 1.5\ndump\nwait 3\ndump\n");
            double[] aims = { -2.15, -16.45, -32.25, -49.45, -40.15 };
            for (int i = 0; i < aims.Length; i++) s.Append(NextFruit(4 + i, 5 + i) + Tap(aims[i]) + "wait 4.5\n");
            s.Append("wait 3\ndump\nclick btn_receive\nwait 3\ndump\nclick btn_receive\nwait 3\ndump\nclick item2\nwait 1\ndump\n");
            // An 8 and a 6 shot leave four kinds on the ring (2, 1, 8, 6): too few for the props panel once idle.
            s.Append("click btn_close\nwait 1\n" + NextFruit(9, 8) + Tap(0) + "wait 3\n" + NextFruit(8, 6) + Tap(0) + "wait 3\nclick SRDebugClose\nwait 32\ndump\n");
            var output = PlayerRun.Run(s.ToString(), debug: true);
            var d = Dumps(output);

            Assert.Contains("UIRoot/UICanvas/PANELLAYOUT/UISuccessPanel/target_fruit <fruit_05>", d[0]);
            Assert.DoesNotContain("UISuccessPanel", d[1]);
            Assert.Contains("root_top/target/target_icon <fruit_06>", d[1]);
            Assert.Equal(6, output.Split('\n').Count(l => l.Contains("UmengEvent: [target_finish]")));
            Assert.Contains("[target_finish]: {\"value\":10}", output);
            Assert.DoesNotContain("UISuccessPanel", d[2]);
            Assert.Contains("UIGameMain/bottom/right/watermelon/watermelon_num: \"x1\"", d[2]);
            Assert.Contains("root_top/target/target_icon <baoxiang>", d[2]);
            Assert.DoesNotContain("<fruit_10>", string.Join("", Ring(d[2])));
            Assert.Contains("PANELLAYOUT/UISuperMoney/panel/btn_receive [button]", d[3]);
            Assert.DoesNotContain("UISuperMoney", d[4]);
            Assert.Contains("btn_money/txt_moneynum: \"0.8\"", d[4]);   // newbie 0.30 + combo 0.25 + super 0.25
            Assert.Contains("UIFinalReward/root/item_cashout/progress_bg/label_progress: \"1/2\"", d[5]);
            Assert.Equal(new[] { "<fruit_02>", "<fruit_01>", "<fruit_08>", "<fruit_06>" }, Ring(d[6]).Take(4));
            Assert.DoesNotContain("UIPropsUse", d[6]);
        }

        [Fact]
        public void RingPastTheAngleLimitLosesShowsFailurePanelAndAgainRestartsEmpty()
        {
            // One merging shot (score 2 + 4), then 9s and 10s in turn just past the head: no merges, the ring
            // grows past 300 degrees. A 16th shot covers the limit either way; it falls after the loss and is refused.
            var s = new StringBuilder(Guide + GuideShot + "click duck\n" + Tap(12) + "wait 2\n");
            double head = 8.55, half = 6.45; // the ring's head after that shot: the 4
            for (int i = 0; i < 16; i++)
            {
                int id = i % 2 == 0 ? 9 : 10;
                s.Append(NextFruit(i == 0 ? 0 : 19 - id, id) + Tap(head - half - 12) + "wait 1\n");
                double r = id == 9 ? 10 : 11.45;
                head -= half + r; half = r;
            }
            var output = PlayerRun.Run(s + "wait 4\ndump\nclick btn_again\nwait 1\ndump\n", debug: true);
            var d = Dumps(output);

            Assert.Contains("Audio play failure", output);
            Assert.Contains("UIFailure/panel/txt_score: \"6\"", d[0]);
            Assert.Contains("UIFailure/panel/txt_history: \"6\"", d[0]);
            Assert.Contains("UIFailure/panel/txt_cumulative: \"0\"", d[0]);
            Assert.True(Ring(d[0]).Length <= 1, d[0]);
            Assert.DoesNotContain("UIFailure", d[1]);
            Assert.Equal(new[] { "<fruit_01>" }, Ring(d[1]));
        }
    }
}
