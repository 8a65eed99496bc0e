/*
 * A floating red-envelope button that starts its animation at a configured frame and requests a
 * float reward when tapped. When the reward event reports this envelope's own id, it hides itself
 * for a cooldown.
 */
using Framework;
using UnityEngine;
namespace Game
{
	public class GameFXMoney : MonoBehaviour
	{
		[Header("漂浮红包ID")]
		public int _MoneyId;
		[Header("起始帧事件")]
		public float _Time;
		[Header("动画")]
		public Animator _Animator;
		[Header("按钮")]
		public UIButton _UIButton;
		[Header("Root")]
		public GameObject _Root;
		void Start()
		{
			Init();
		}
		void OnDestroy()
		{
			GameSystem._eventManager.RemoveListener<FloatRewardEventArgs>(OnFloatRewardEvent);
		}
		AnimationClip[] _acInfo;
		/// <summary>
		/// 初始化
		/// </summary>
		public void Init()
		{
			SetStartFrame();
		}
		/// <summary>
		/// 设置起始帧
		/// </summary>
		public void SetStartFrame()
		{
			if (_acInfo == null)
			{
				_acInfo = _Animator.runtimeAnimatorController.animationClips;
			}

			// _Time counts frames, so dividing by the total frame count and multiplying by the
			// clip length gives _Time / frameRate seconds; e.g. _Time 30 at 60 fps in a 2 s clip
			// gives 30/120 = 0.25, which advances 0.5 s. Only the first clip is read.
			float tf = _Time / (_acInfo[0].length * _acInfo[0].frameRate);
			_Animator.Update(tf * _acInfo[0].length);
			// Each call adds another click listener and another event listener; OnDestroy removes
			// only the event listener.
			_UIButton.onClick.AddListener(OnClickMoneyItem);
			GameSystem._eventManager.AddListener<FloatRewardEventArgs>(OnFloatRewardEvent);
		}

		/// <summary>
		/// 点击红包
		/// </summary>
		public void OnClickMoneyItem()
		{
			if (!GameSystem._Vendor.NetworkEnabled)
			{
				XSingleton<Framework.GameController>.GetInstance.ShowPromptToast("网络错误，领取红包失败！", 0);
				return;
			}
			GameSystem._Vendor.OnClickIconTraceEvent(3);
			GameSystem._RedEnvelopeManager.FloatRewardId = _MoneyId;
			GameSystem._Vendor.GetRedPacketConfig(RedPacketType.Float);
		   
		}
		/// <summary>
		/// 漂浮红包领取事件
		/// </summary>
		public void OnFloatRewardEvent(object obj, Framework.IEventArgs args)
		{
			// Every instance hears this event, but only the one whose id its own click stored
			// hides; it reappears after FloatRewardCD.
			if (_MoneyId == GameSystem._RedEnvelopeManager.FloatRewardId)
			{
				_Root.SetActive(false);
				GameSystem._TimeManager.doOnce(GameSystem._Vendor.FloatRewardCD,new Handler(()=> { _Root.SetActive(true); } ));
			}
			 
		}
	}
}
