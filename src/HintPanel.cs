/*
 * Activates the HintPanel child of the UI root through UIManager.instance.
 */
using UnityEngine;

public class HintPanel : MonoBehaviour
{
	public static void Show()
	{
		UIManager.instance.ShowPanel("HintPanel", 0, true);
	}
}
