/*
 * Plays the click sound once at the saved effect volume; stopBG stops the source of the last
 * instance to wake, if there is one.
 */
using UnityEngine;

//菜单的背景音乐和按钮音效
public class musicManager : MonoBehaviour
{
	public static musicManager self;
	public AudioClip clickClip;
	AudioSource source;

	void Awake()
	{
		self = this;
		source = GetComponent<AudioSource>();
	}

	public void onClickBtn()
	{
		source.PlayOneShot(clickClip, GameRecordUtil.EffectVolumn);
	}

	public static void stopBG()
	{
		if (self != null)
		{
			self.source.Stop();
		}
	}
}
