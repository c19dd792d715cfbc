/*
 * Base class for pooled level objects: Place positions the object, with an optional rotation, and
 * each subclass returns itself to its own pool.
 */
using UnityEngine;

public abstract class PoolableObject : MonoBehaviour
{
	public virtual void Place(Vector3 position)
	{
		transform.position = position;
	}

	public virtual void Place(Vector3 position, Quaternion rotation)
	{
		transform.position = position;
		transform.rotation = rotation;
	}

	public abstract void ReturnToPool();
}
