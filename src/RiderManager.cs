/*
 * IsRidering is true while ride is set and not destroyed.
 */
using UnityEngine;

public class RiderManager : MonoBehaviour
{
	public static RiderManager instance;
	//坐骑
	public Transform ride;

	void Awake()
	{
		instance = this;
	}

	public bool IsRidering
	{
		get { return ride != null; }
	}
}
