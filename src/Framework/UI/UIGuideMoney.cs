/*
 * Shows the first withdrawal amount from Vendor.FirstWithdraw. When the view closes, it calls
 * GameCon.PlayGuide through a stored callback. The play button is wired to OnClose, so pressing it
 * closes the view and then starts the guide.
 */
using System;
using Framework.UI;
using Game;
using UnityEngine;

namespace Framework.UI
{
	[UIView("UIGuideMoney", "uipanel/uiguidemoney/uiguidemoney", UILayout.PANELLAYOUT)]
	public class UIGuideMoney : UIView
	{
		#region prototy
		private UIButton _btn_play;
		private TMPro.TextMeshProUGUI _txt_num;

		public override void InitPrototy()
		{
			base.InitPrototy();

			_btn_play = _viewWindow.GetPrototy<UIButton>("btn_play");
			_txt_num = _viewWindow.GetPrototy<TMPro.TextMeshProUGUI>("txt_num");
		}
		#endregion

		#region event
		/// <summary>
		/// Set to GameCon.PlayGuide in OnEnter. OnClose calls it only when it is not null, so
		/// closing before OnEnter has run calls nothing.
		/// </summary>
		private Action _callBack;
		public override void OnEnter(params object[] parameters)
		{
			_callBack = GameCon.PlayGuide;
			_btn_play.onClick.AddListener(OnClose);
			_txt_num.text = Vendor.FirstWithdraw.ToString();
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

		/// <summary>
		/// The base close runs first, then the guide callback, so the guide starts after this
		/// panel's own close steps.
		/// </summary>
		public override void OnClose()
		{
			base.OnClose();
			if (_callBack != null)
				_callBack();
		}
		#endregion
	}
}
