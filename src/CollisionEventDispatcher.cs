/*
 * Re-raises this object's OnCollisionEnter as an event so other components can subscribe; with no
 * subscribers the event is null and nothing is called.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class CollisionEventDispatcher : MonoBehaviour
{
	public event Action<Collision> OnCollisionEnterEvent;

	void OnCollisionEnter(Collision collision)
	{
		if (OnCollisionEnterEvent != null)
		{
			OnCollisionEnterEvent(collision);
		}
	}

}
