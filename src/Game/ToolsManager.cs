/*
 * Singleton with geometry and random-number helpers; the geometry checks measure against the touch
 * manager's player point.
 */
using Framework;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	[Serializable]
	public class ToolsManager : XSingleton<ToolsManager>
	{
		/// <summary>
		/// Read on each use, so it always follows whatever Point the touch manager currently holds.
		/// </summary>
		public Transform Point => GameSystem._TouchManager.Point;

		/// <summary>
		/// 比较两组夹角在同一向量下的大小
		/// </summary>
		/// <param name="head">被投影点</param>
		/// <param name="target">目标点</param>
		/// <param name="temp">起始点</param>
		/// <returns></returns>
		public bool HeadAngle(Transform head, Transform temp, Transform target)
		{
			var headPos = head.position;
			var tempPos = temp.position;
			var targetPos = target.position;

			// Removes each position's component along Point.forward, flattening all three onto the
			// plane perpendicular to it. The angles are then taken between these flattened
			// position vectors, so true means head lies at an equal or smaller angle from target
			// than temp.
			var v1 = headPos - Vector3.Project(headPos, Point.forward);
			tempPos -= Vector3.Project(tempPos, Point.forward);
			targetPos -= Vector3.Project(targetPos, Point.forward);

			var round1 = Vector3.Angle(v1, targetPos);
			var round2 = Vector3.Angle(tempPos , targetPos);

			return round1 <= round2;
		}

		/// <summary>
		/// 判断点在不在线的向量
		/// </summary>
		/// <param name="dot"></param>
		/// <param name="targetdot"></param>
		/// <returns></returns>
		public bool CrossAngle(Vector3 dot, Transform targetdot)
		{
			Vector3 normaled = dot - targetdot.position;

			// True only when dot lies strictly on the side that targetdot.right points to; a dot
			// at targetdot's own position normalizes to zero and gives false.
			var round1 = Vector3.Dot(targetdot.right, normaled.normalized);
			if (round1 <= 0f)
			{
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// 得到一个区间内的随机整数
		/// </summary>
		/// <param name="min">区间左边界</param>
		/// <param name="max">区间右边界</param>
		/// <returns></returns>
		public int GetRandomNumber(int min, int max)
		{
			// Reseeds from the clock on each call; max is exclusive, so (2, 5) yields 2, 3 or 4.
			UnityEngine.Random.InitState((int)DateTime.Now.Ticks);
			return UnityEngine.Random.Range(min, max);
		}

		/// <summary>
		/// 得到一个区间内不重复的随机整数
		/// </summary>
		/// <param name="max">随机区间的最大值</param>
		/// <param name="num">获取不重复随机数的个数</param>
		public List<int> GetRandomNumber(int min, int max,int num)
		{
			// num must not exceed max - min, because only that many distinct values exist and a
			// duplicate makes the loop repeat the same index.
			List<int> list = new List<int>(num);
			for (int i = 0; i < num; i++)
			{
				UnityEngine.Random.InitState((int)DateTime.Now.Ticks);
				int itemNum = UnityEngine.Random.Range(min, max);
				if (!list.Contains(itemNum))
				{
					list.Add(itemNum);
				}
				else
				{
					i--;
				}
			}

			// Returned in ascending order; 0 to 5 with num 3 could give [1, 3, 4].
			list.Sort();

			return list;
		}
	}

}
