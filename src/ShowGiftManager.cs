/*
 * Activates the Panel_Gift child of the UI root through UIManager.instance.
 */
using UnityEngine;

public class ShowGiftManager : MonoBehaviour
{
	public static void ShowGift(string place)
	{
		UIManager.instance.ShowPanel("Panel_Gift", 0, true);
	}
}
