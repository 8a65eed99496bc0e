/*
 * Shows the loading screen's title and background Spine animations. Each skeleton plays its
 * "start" animation once, and its completion callback switches it to the looping "loop" animation.
 * The two chains run side by side and do not wait for each other.
 */
using Framework.UI;
using Game;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using static Game.SpineAnimationUtil;

namespace Framework.UI
{
	[UIView("UILoading", "uipanel/uiloading/uiloading", UILayout.PANELLAYOUT)]
	public class UILoading : UIView
	{
		#region prototy
		private SkeletonGraphic _load_title;
		private SkeletonGraphic _load_bg;

		public override void InitPrototy()
		{
			base.InitPrototy();

			_load_title = _viewWindow.GetPrototy<SkeletonGraphic>("load_title");
			_load_bg = _viewWindow.GetPrototy<SkeletonGraphic>("load_bg");
		}
		#endregion

		#region event
		public override void OnEnter(params object[] parameters)
		{
			SpineAnimationUtil.PlayAnim(_load_title, "start", () => {
				SpineAnimationUtil.PlayAnim(_load_title, "loop", null, true, 0);
			}, false, 0);
			SpineAnimationUtil.PlayAnim(_load_bg, "start", () => {
				SpineAnimationUtil.PlayAnim(_load_bg, "loop", null, true, 0);
			}, false, 0);
		}


		public override void OnExit()
		{
		}

		public override void OnInit()
		{
			base.OnInit();
		}

		public override void OnPause()
		{
		}

		public override void OnResume()
		{
		}
		#endregion
	}
}
