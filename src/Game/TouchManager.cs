/*
 * Per-frame touch handler that turns a press, a drag and a release into aim events. A press fires
 * TouchDownEventArgs, a held pointer moves LookAtPoint under the finger and rotates Point about z
 * to face it, and a release fires TouchUpEventArgs and may trigger the hammer. Input is ignored
 * when there is no touch, in the frame a touch begins over a UI element, while GameController
 * disallows touch, or while any referenced object is missing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Framework;
namespace Game
{
	public class TouchManager : IClose, IUpdate
	{
		//UI的锚点
		public RectTransform LookAtPoint;
		
		//游戏角色
		public RectTransform Point;

		//用来确定UI位置的画布
		public Canvas UICanvas;

		//方向
		private float rightAngle;

		//相对于Y轴的偏角
		private float upAngle;

		//UI的相机
		public Camera UICamera;

		public float RightAngle => rightAngle;
		public float EulerAngle => Point.transform.localEulerAngles.z;
		/// <summary>
		/// The same signed rotation that OnUpdate applies to Point, taken from the last drag.
		/// </summary>
		public float Angle
		{
			get
			{
				if (rightAngle < 90f)
				{
					return -upAngle;
				}
				else
				{
					return upAngle;
				}
			}
		}

		/// <summary>
		/// Set on press and cleared on release, so a release without a recorded press fires no
		/// event.
		/// </summary>
		public bool isTouchDown = false;
		public void OnUpdate(float deltaTime)
		{
			if (Input.touchCount <= 0)
			{
				return;
			}
			var touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began)
			{
				if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
				{
					return;
				}
			}
			
			if (!GameController.GetInstance.IsTouch)
			{
				return;
			}

			if (LookAtPoint == null || Point == null || UICanvas == null || UICamera == null)
			{
				return;
			}

			// 按下时触发逻辑，用于瞄准辅助线显示
			bool isInput = Input.GetMouseButtonDown(0);
			if (isInput)
			{
				isTouchDown = true;
			 	GameSystem._eventManager.Trigger<TouchDownEventArgs>(this);
			}

			// 按下中触发逻辑，会跟随玩家手指移动接受辅助线的指挥 
			if (Input.GetMouseButton(0))
			{
				//获取轨迹的UI坐标
				LookAtPoint.anchoredPosition3D = MouseOnUIPos(Input.mousePosition);
				var toLookVector = LookAtPoint.anchoredPosition3D - Point.anchoredPosition3D;

				// Both angles range from 0 to 180. Aiming at (1,1) gives rightAngle 45 and upAngle
				// 45, so the right half rotates by -45 (clockwise); (-1,1) gives rightAngle 135
				// and a rotation of +45.
				rightAngle = Vector3.Angle(toLookVector, Vector3.right);
				upAngle = Vector3.Angle(toLookVector, Vector3.up);
				if (rightAngle < 90f)
				{
					Point.transform.localEulerAngles = new Vector3(0, 0, -upAngle);
				}
				else
				{
					Point.transform.localEulerAngles = new Vector3(0, 0, upAngle);
				}
			}

			// 释放手指触发逻辑
			bool isTouchUp = Input.GetMouseButtonUp(0);
			if(isTouchUp)
			{
				if (isTouchDown)
				{
					isTouchDown = false;
					GameSystem._eventManager.Trigger<TouchUpEventArgs>(this);
					// The hammer fires on release, and only after a press this handler recorded.
					if (GameController.GetInstance.IsSkill)
					{
						GameController.GetInstance.OnUseHammerEvent();
					}
				}
			}
		}

		/// <summary>
		/// 将屏幕坐标转化为UGUi坐标
		/// </summary>
		/// <param name="screenPos"></param>
		/// <returns></returns>
		private Vector2 MouseOnUIPos(Vector2 screenPos)
		{
			Vector2 res = Vector2.zero;
			// Converts into the canvas rect's local space through UICamera; when the Vector2 is
			// assigned to anchoredPosition3D, z becomes 0.
			RectTransformUtility.ScreenPointToLocalPointInRectangle(UICanvas.transform as RectTransform, screenPos, UICamera, out res);
			return res;
		}
		public override void OnClose() { }
	}

}
