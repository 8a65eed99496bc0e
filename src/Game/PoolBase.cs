/*
 * Abstract component pool that keeps idle items in a list. InitWithData pre-creates initNumber
 * items, Get hands out the oldest idle item or creates a new one, and OnObjectRelease deactivates
 * returned objects and stores them. Subclasses supply Create and OnResetObject, which runs on each
 * item taken from the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	public abstract class PoolBase<T> : IObjectPool where T : Component
	{
		protected int _initNumber;
		/// <summary>
		/// Limits only the idle list, and zero or less means no limit; Get can still create items
		/// beyond it.
		/// </summary>
		protected int _maxNumber;
		protected Transform _root;
		private List<T> _objects;

		public int Count
		{
			get
			{
				return _objects.Count;
			}
		}

		public virtual void InitWithData(Transform root, int initNumber = 0, int maxNumber = 0)
		{
			_root = root;
			_initNumber = initNumber;
			_maxNumber = maxNumber;
			// Reserves at least 3 slots, so initNumber 5 reserves 10.
			var capacity = Mathf.Max(initNumber * 2, 3);
			_objects = new List<T>(capacity);
			for (int i = 0; i < initNumber; i++)
			{
				_objects.Add(Create());
			}
		}

		public T Get()
		{
			if (_objects.Count > 0)
			{
				var obj = _objects[0];
				_objects.RemoveAt(0);
				OnResetObject(obj);
				return obj;
			}
			return Create();
		}

		/// <summary>
		/// 回收对象
		/// </summary>
		/// <param name="obj"></param>
		public void OnObjectRelease(GameObject obj)
		{
			// When the idle list is full or the pool has not been initialised, the returned object
			// is destroyed instead of stored.
			if (_maxNumber > 0 && _objects != null && _objects.Count >= _maxNumber)
			{
				GameObject.Destroy(obj);
				return;
			}

			// Objects without a T component are destroyed rather than pooled.
			var item = obj.GetComponent<T>();
			if (item != null && _objects != null)
			{
				OnSaveObject(item);
				_objects.Add(item);
			}
			else
			{
				GameObject.Destroy(obj);
			}
		}

		protected virtual void OnSaveObject(T obj)
		{
			obj.gameObject.SetActive(false);
		}

		protected abstract void OnResetObject(T target);

		protected abstract T Create();
	}

}
