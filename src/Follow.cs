/*
 * Snaps this object to target's position every frame, without smoothing.
 */
using UnityEngine;
[System.Serializable]
public class Follow : MonoBehaviour
{
	public Transform target;

	public virtual void Update()
	{
		transform.position = target.position;
	}
}
