/*
 * Manages panels that are direct children of its own object, matched by name, and keeps the last
 * instance to wake in instance. GetPanel returns the first match, or null.
 */
using UnityEngine;

//界面管理: 各界面是它的子物体
public class UIManager : MonoBehaviour
{
	public static UIManager instance;
	public static bool isShowGiftInCover;

	void Awake()
	{
		instance = this;
	}

	public GameObject GetPanel(string name)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			if (transform.GetChild(i).name == name)
			{
				return transform.GetChild(i).gameObject;
			}
		}
		return null;
	}

	public void ShowPanel(string name, int depth, bool flag)
	{
		GetPanel(name).SetActive(true);
	}

	//只留下这一个界面
	public void Back2MainUI(string name, bool flag)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject panel = transform.GetChild(i).gameObject;
			// The named panel is shown and every other one is hidden, so an unknown name hides
			// them all.
			panel.SetActive(panel.name == name);
		}
	}
}
