/*
 * Each alert adds a new AlertItem child with its own label under this object and passes the text
 * to it.
 */
using UnityEngine;

public class UITipsShow : MonoBehaviour
{
	public static UITipsShow self;

	void Awake()
	{
		self = this;
	}

	public void showAlertTip(string text)
	{
		GameObject tip = new GameObject("AlertItem");
		tip.transform.parent = transform;
		tip.AddComponent<UILabel>();
		tip.AddComponent<AlertItem>().showTip(text);
	}
}
