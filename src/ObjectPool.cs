/*
 * Fixed-size ring buffer of pre-made prefab copies, all inactive after construction. GetInstance
 * activates and returns the oldest stored object, or null when the pool is empty. ReturnToPool
 * deactivates and stores an object, but ignores it when the pool is full.
 */
using UnityEngine;

public class ObjectPool<T> where T : MonoBehaviour
{
	private GameObject _pooledObject;
	private T[] _pool;
	private int _head;
	private int _tail;
	private int _capacity;
	private int _size;

	public ObjectPool(GameObject pooledObjectPrefab, int poolCapacity)
	{
		_capacity = poolCapacity;
		_pooledObject = pooledObjectPrefab;
		_pool = new T[_capacity];
		_head = -1;
		_tail = 0;
		_size = 0;

		FillThePool();
	}

	private void FillThePool()
	{
		while(_size < _capacity)
		{
			GameObject newPooledObject = GameObject.Instantiate(_pooledObject);
			ReturnToPool(newPooledObject.GetComponent<T>());
		}
	}

	public T GetInstance()
	{
		if (_size == 0)
			return null;

		--_size;
		T instance = _pool[++_head % _capacity];
		instance.gameObject.SetActive(true);
		return instance;
	}

	public void ReturnToPool(T instance)
	{
		if (_size < _capacity)
		{
			instance.gameObject.SetActive(false);
			_pool[_tail++ % _capacity] = instance;
			++_size;
		}
	}
}
