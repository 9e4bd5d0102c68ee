// The start: plays Unity's part. It builds the cover scene, then runs a frame after each command read from standard input.
using System;
using System.Globalization;
using UnityEngine;

public static class CoverScene
{
	// The cover scene as Unity loads it: its root objects.
	public static GameObject[] Build()
	{
		GameObject ui = new GameObject("UI Root");
		// AddComponent on an active object runs Awake at once, so UIManager.instance is already
		// set when Panel_Login is looked up below.
		ui.AddComponent<UIManager>();
		ui.AddComponent<UITipsShow>();
		// The panels start inactive as direct children of the UI root, the only place UIManager
		// searches.
		foreach (string panel in new[] { "HintPanel", "Panel_Help", "Panel_ABOUT", "Panel_Login", "Panel_Gift", "Role_Panel" })
			Child(ui, panel, false);
		// The panel is inactive, so LoginRewardPanel's Awake waits until Panel_Login is first
		// shown, and Instance stays null until then.
		UIManager.instance.GetPanel("Panel_Login").AddComponent<LoginRewardPanel>();

		GameObject music = new GameObject("musicManager");
		music.AddComponent<AudioSource>();
		// The AudioSource is added first because musicManager's Awake, which runs here, fetches
		// it.
		music.AddComponent<musicManager>().clickClip = Resources.Load("audio/click", typeof(AudioClip)) as AudioClip;

		GameObject background = new GameObject("Background Music");
		// The object stays inactive while it is set up, so MusicManager wakes only on
		// reactivation, after its clip and flag are in place.
		background.SetActive(false);
		background.AddComponent<AudioSource>().clip = Resources.Load("audio/cover", typeof(AudioClip)) as AudioClip;
		background.AddComponent<MusicManager>().isBackgroundMusic = true;
		background.SetActive(true);

		GameObject cover = new GameObject("Cover");
		// Same pattern: OpeningScene's Awake and OnEnable run only when the cover is reactivated
		// with every field wired, and its Start waits for the first frame.
		cover.SetActive(false);
		OpeningScene scene = cover.AddComponent<OpeningScene>();
		scene.settingHide = Child(cover, "settingHide", false);
		scene.musicOff = Child(cover, "musicOff", false);
		scene.MoreGame = Child(cover, "MoreGame", true);
		scene.KefuObj = Child(cover, "KefuObj", true);
		GameObject badge = Child(cover, "MailBadge", true);
		badge.AddComponent<UISprite>();
		scene.mailCntLbl = Child(badge, "mailCntLbl", true).AddComponent<UILabel>();
		scene.Login360 = Child(cover, "Login360", true);
		Child(scene.Login360, "Sprite", true).AddComponent<UISprite>();
		scene.Uid = Child(cover, "Uid", true).AddComponent<UILabel>();
		scene.BtnClose = Child(cover, "BtnClose", true);
		scene.BtnCDKey = Child(cover, "BtnCDKey", false);
		scene.BtnReply = Child(cover, "BtnReply", true);
		cover.SetActive(true);
		return new[] { ui, music, background, cover };
	}

	static GameObject Child(GameObject parent, string name, bool active)
	{
		GameObject go = new GameObject(name);
		go.SetActive(active);
		go.transform.parent = parent.transform;
		return go;
	}
}

public static class Program
{
	const float Dt = 0.05f;

	public static void Main(string[] args)
	{
		// The optional argument names a platform, Android or IPhonePlayer; any other name throws
		// outside the try below and ends the program.
		if (args.Length > 0) Application.platform = Enum.Parse<RuntimePlatform>(args[0]);
		GameObject[] roots = CoverScene.Build();
		Engine.Frame(Dt);
		string line;
		while (!Application.quit && (line = Console.ReadLine()) != null)
		{
			// The commands are click <object> <method>, show, wait <seconds> and key <KeyCode>;
			// any other word just runs one frame.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			try
			{
				// Find sees only active objects; an unknown name or a missing word throws, and the
				// error message is printed.
				if (words[0] == "click") GameObject.Find(words[1]).SendMessage(words[2]);
				if (words[0] == "show") foreach (GameObject root in roots) Show(root.transform, "");
				float wait = words[0] == "wait" ? float.Parse(words[1], CultureInfo.InvariantCulture) : Dt;
				// A wait runs 0.05 s frames until its seconds are used up, while a key is held
				// down for a single frame only.
				for (; wait > 0; wait -= Dt) Engine.Frame(Dt, words[0] == "key" ? new[] { Enum.Parse<KeyCode>(words[1]) } : new KeyCode[0]);
			}
			catch (Exception e) { Console.WriteLine(e.Message); }
		}
	}

	// Each active object, with its label's text.
	static void Show(Transform t, string indent)
	{
		if (!t.gameObject.activeSelf) return;
		UILabel label = t.GetComponent<UILabel>();
		Console.WriteLine(indent + t.name + (label == null ? "" : " \"" + label.text + "\""));
		for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), indent + "  ");
	}
}
