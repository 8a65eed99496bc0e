/*
 * Component that links a GameObject to its owning pool so that OnRelease hands the object back;
 * with no pool set, OnRelease does nothing.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Game
{
	public class PoolObject : MonoBehaviour
	{
		public IObjectPool pool;

		public static PoolObject Attach(GameObject target, IObjectPool pool)
		{
			var po = target.AddComponent<PoolObject>();
			po.pool = pool;
			return po;
		}

		public static PoolObject Attach(Component target, IObjectPool pool)
		{
			return Attach(target.gameObject, pool);
		}

		public void OnRelease()
		{
			if(pool != null)
			{
				pool.OnObjectRelease(gameObject);
			}
		}
	}

}
