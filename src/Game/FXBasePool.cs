/*
 * Pools effect objects cloned by address from the resource manager. Each clone is named after the
 * address plus a running index and is hidden when created or taken from the pool.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Game
{
	public class FXBasePool<T> : PoolBase<T> where T : GameFXBase
	{
		protected int _childIndex;

		protected string _address;

		public void InitWithData(Transform root, string address, int initNumber = 0, int maxNumber = 0)
		{
			// Both fields are set before the base call because the base pre-creates objects
			// through Create, which reads them.
			_childIndex = 0;
			_address = address;
			base.InitWithData(root, initNumber, maxNumber);
		}

		protected override void OnResetObject(T target)
		{
			target.Hide();
		}

		protected override T Create()
		{
			// Slashes become underscores, so address "fx/hit" gives clones named "fx_hit_0",
			// "fx_hit_1" and so on.
			GameObject go = GameSystem._resourceManager.Clone(_address, $"{_address.Replace("/", "_")}_{_childIndex}", _root);
			var item = go.GetComponent<T>();
			_childIndex ++;
			OnResetObject(item);
			if(item.poolObject == null)
			{
				item.poolObject = PoolObject.Attach(item.gameObject, this);
			}
			
			return item;
		}
	}
}
