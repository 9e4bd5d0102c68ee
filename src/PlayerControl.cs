/*
 * Keeps the HP and the hammer flag, and parents the spawned player under the current ride.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
	public static PlayerControl self;
	public float RealHP;
	public bool isUseHammer;

	void Awake()
	{
		self = this;
	}

	//角色放到坐骑上
	public void SetRideParents()
	{
		InitPlayer.getPlayer().transform.parent = RiderManager.instance.ride;
	}
}
