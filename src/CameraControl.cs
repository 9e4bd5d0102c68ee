/*
 * Follows a target at the offset taken in SetTarget, reapplied each Update: camera at 0 and target
 * at 5 give an offset of -5.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
	public static CameraControl self;
	GameObject target;
	Vector3 offset;

	void Awake()
	{
		self = this;
	}

	public void SetTarget(GameObject go)
	{
		target = go;
		offset = transform.position - go.transform.position;
	}

	void Update()
	{
		if (target != null)
		{
			transform.position = target.transform.position + offset;
		}
	}
}
