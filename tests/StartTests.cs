/*
 * Runs the player on a scripted wait-and-dump input, then checks the captured text for the loading
 * animation, two expected buttons and no exception.
 */
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartShowsLoadingThenMainScreenAndGuideMoneyPanel()
        {
            var output = PlayerRun.Run("wait 5\ndump\n");

            var loading = output.IndexOf("Spine play UILoading/load_title start");
            // IndexOf gives -1 when text is absent, so this fails unless the loading line exists
            // and appears before the dump marker.
            Assert.InRange(loading, 0, output.IndexOf("--- dump ---"));
            Assert.Contains("UIGameMain/root_top/parent_money/btn_money [button]", output);
            Assert.Contains("UIGuideMoney/panel/btn_play [button]", output);
            Assert.DoesNotContain("Exception", output);
        }
    }
}
