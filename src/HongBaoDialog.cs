/*
 * Instance is set whenever an instance wakes, and it is then kept.
 */
using UnityEngine;

public class HongBaoDialog : MonoBehaviour
{
	public static HongBaoDialog Instance;

	void Awake()
	{
		Instance = this;
	}
}
