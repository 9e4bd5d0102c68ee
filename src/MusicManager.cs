/*
 * Ties an AudioSource's volume to the saved music volume. On enable it applies the current value,
 * subscribes to the volume-change event and plays any assigned clip. On disable it unsubscribes.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public bool isBackgroundMusic = false;
	public static MusicManager self;

	void Awake()
	{
		// Only the background-music instance registers itself as the static self.
		if(isBackgroundMusic)
		self = this;

        if (isBackgroundMusic)
        {
            musicManager.stopBG();
        }
	}

    void OnEnable()
    {
        GameRecordUtil.MusicEvent += OnMusicChange;

        GetComponent<AudioSource>().volume = GameRecordUtil.MusicVolumn;
        if (GetComponent<AudioSource>().clip != null)
        {
            GetComponent<AudioSource>().Play();
        }
    }
    void OnMusicChange(float obj)
    {
        GetComponent<AudioSource>().volume = obj;
    }

    void OnDisable()
    {
        GameRecordUtil.MusicEvent -= OnMusicChange;
    }

}
