/*
 * The last panel to wake can be reached through self, along with its attack sprite.
 */
using UnityEngine;

public class PlayPanel : MonoBehaviour
{
	public static PlayPanel self;
	public UISprite AttackImage;

	void Awake()
	{
		self = this;
	}
}
