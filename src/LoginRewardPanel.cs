/*
 * Instance stays null until the panel's object first becomes active.
 */
using UnityEngine;

public class LoginRewardPanel : MonoBehaviour
{
	public static LoginRewardPanel Instance;

	void Awake()
	{
		Instance = this;
	}
}
