/*
 * Checks the game's scripts on the stub engine with xUnit. Tests build objects by hand or through
 * CoverScene, advance game time with Engine.Frame or Run, and compare panels, saved values, logged
 * lines and transforms. SceneTest's constructor resets the shared state before every test: it
 * destroys all root objects, deletes the PlayerPrefs file, and sets the platform, the network and
 * the SDK answers back to their defaults. This state, Console output and HttpClient's proxy are
 * all process-wide, so parallel runs are turned off.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using ZPStudio;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test: a new scene, no saves, services as they start.
public class SceneTest
{
	/// <summary>
	/// The single AldeniaSDK kept by TSingleton; its public fields are the answers the stub hands
	/// back.
	/// </summary>
	protected static AldeniaSDK Sdk => TSingleton<AldeniaSDK>.Instance;

	public SceneTest()
	{
		// Destroys the roots left by an earlier test, so that Find and FindObjectOfType cannot
		// reach them.
		Engine.Clear();
		PlayerPrefs.DeleteAll();
		Application.quit = UIManager.isShowGiftInCover = OpeningScene.iscode = Sdk.cp = false;
		Application.platform = RuntimePlatform.Android;
		Application.internetReachability = NetworkReachability.NotReachable;
		PaymentSDK.getInstance().music = PaymentSDK.getInstance().moreGame = true;
		Sdk.uid = null;
		Sdk.unreadMail = 0;
		IOSPaymentManager.instance.restored.Clear();
	}

	protected static void Run(float seconds)
	{
		// Runs frames of 0.1 s while more than 0.05 s remains, so Run(3) gives 30 frames and
		// Run(0.9f) gives nine.
		for (; seconds > 0.05f; seconds -= 0.1f) Engine.Frame(0.1f);
	}
}

public class CoverTests : SceneTest
{
	OpeningScene scene;

	void Open()
	{
		CoverScene.Build();
		scene = OpeningScene.self;
		Engine.Frame(0.1f);
	}

	static string Active(Component parent) =>
		string.Join(" ", Enumerable.Range(0, parent.transform.childCount).Select(parent.transform.GetChild).Where(c => c.gameObject.activeSelf).Select(c => c.name));

	static string Panels => Active(UIManager.instance);

	static string Log(Action act)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		// The stub's Debug.Log writes to Console, so swapping the writer captures every logged
		// line.
		Console.SetOut(log);
		act();
		Console.SetOut(console);
		return log.ToString();
	}

	[Fact]
	public void SettingShowsAndHidesTheSettingsObject()
	{
		Open();
		scene.OnSetting();
		Assert.True(scene.settingHide.activeSelf);
		scene.OnSetting();
		Assert.False(scene.settingHide.activeSelf);
	}

	[Fact]
	public void CoverOpensByPlatformAndServices()
	{
		// The first case is Android with a network and three unread mails; the second runs on a
		// rebuilt scene with iPhone, the gift shown in the cover and a uid.
		OpeningScene.iscode = true;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Sdk.unreadMail = 3;
		Open();
		Assert.Equal(("HintPanel", "MoreGame KefuObj MailBadge Uid BtnCDKey BtnReply", "", "3"), (Panels, Active(scene), scene.Uid.text, scene.mailCntLbl.text));

		Engine.Clear();
		Application.platform = RuntimePlatform.IPhonePlayer;
		UIManager.isShowGiftInCover = Sdk.cp = true;
		PaymentSDK.getInstance().music = PaymentSDK.getInstance().moreGame = false;
		Sdk.uid = "42";
		Sdk.unreadMail = 0;
		Open();
		Assert.Equal(("Panel_Gift", "musicOff Uid BtnClose", "玩家编号:42"), (Panels, Active(scene), scene.Uid.text));
	}

	[Fact]
	public void LoadingGoesToTheRolePanelUnlessLoginRewardIsOpen()
	{
		Open();
		Run(3);
		UIManager.instance.ShowPanel("Panel_Login", 0, true);
		scene.OnLoading();
		// LoginRewardPanel lives on Panel_Login, so this hides that panel again; the earlier
		// ShowPanel is what woke it and set Instance.
		LoginRewardPanel.Instance.gameObject.SetActive(false);
		Assert.Contains("plays click", Log(scene.OnLoading));
		Assert.Equal((false, "Role_Panel"), (scene.gameObject.activeSelf, Panels));
	}

	[Fact]
	public void MusicTogglesSavedVolumesAndTheBackgroundWhileItListens()
	{
		Open();
		AudioSource background = GameObject.Find("Background Music").GetComponent<AudioSource>();
		scene.OnMusic();
		// After one press, both saved volumes and the background's volume are 0, and musicOff
		// shows.
		Assert.Equal((0f, 0f, 0f, true), (PlayerPrefs.GetFloat("MusicVolumn", 1), PlayerPrefs.GetFloat("EffectVolumn", 1), background.volume, scene.musicOff.activeSelf));
		scene.OnMusic();
		// The second press restores the volumes; with MusicManager now disabled, the third press
		// leaves the background at 1 while musicOff shows again.
		background.GetComponent<MusicManager>().enabled = false;
		scene.OnMusic();
		Assert.Equal((1f, true), (background.volume, scene.musicOff.activeSelf));
	}

	[Fact]
	public void BackKeyClosesOnlyOverTheCover()
	{
		Open();
		scene.OnHelp();
		Engine.Frame(0.1f, KeyCode.Escape);
		UIManager.instance.GetPanel("Panel_Help").SetActive(false);
		// A new active root object wakes HongBaoDialog at once, which sets Instance.
		new GameObject("HongBao").AddComponent<HongBaoDialog>();
		// Neither the open help panel nor the shown HongBao dialog lets the back key quit.
		Engine.Frame(0.1f, KeyCode.Escape, KeyCode.Q);
		Assert.False(Application.quit);
		HongBaoDialog.Instance.gameObject.SetActive(false);
		// With nothing over the cover, Escape uploads the logs and quits.
		Assert.Contains("uploads the logs", Log(() => Engine.Frame(0.1f, KeyCode.Escape)));
		Assert.True(Application.quit);
	}

	[Fact]
	public void ServiceButtonsReachTheirServices()
	{
		Open();
		string log = Log(() => { scene.OnKefu(); scene.OnOpenMail(); scene.OnCDKey(); scene.OnAction(); scene.OnMoreGame(); scene.onBaidu1813(); });
		// Each service stub logs a line, and the last check expects an opened http address.
		Assert.All(new[] { "service", "mail", "CD key", "rank", "more games", "http" }, done => Assert.Contains(done, log));
	}

	[Fact]
	public void DailyLoginCountsDaysOnTheDeviceClock()
	{
		Open();
		// Each row holds the hours since the saved login and whether the reward was already taken,
		// then the expected LoginDay and whether Panel_Login shows. Every row starts from LoginDay
		// 3 with no network, so the device clock is used, and zero hours saves an empty login
		// time.
		foreach (var (hoursAgo, gotReward, day, shown) in new[] { (0, false, 1, true), (1, true, 3, false), (1, false, 3, true), (30, true, 4, true), (50, true, 1, true) })
		{
			UIManager.instance.GetPanel("Panel_Login").SetActive(false);
			DataUtil.SetString("LastLoginTime", hoursAgo == 0 ? "" : DateTime.Now.AddHours(-hoursAgo).ToString());
			DataUtil.SetBool("TodayRewardGot", gotReward);
			DataUtil.SetInt("LoginDay", 3);
			scene.showLogin();
			Assert.Equal((day, shown), (DataUtil.GetInt("LoginDay"), Panels.Contains("Login")));
		}
	}

	[Fact]
	public void DailyLoginReadsTheNetworkTimeInSeconds()
	{
		// A local listener on a free port becomes HttpClient's default proxy, so the request from
		// the stub WWW reaches it whatever its address.
		TcpListener server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		HttpClient.DefaultProxy = new WebProxy("http://" + server.LocalEndpoint);
		Task.Run(() =>
		{
			using Socket client = server.AcceptSocket();
			client.Receive(new byte[4096]);
			// Sends one canned reply whose body is exactly the 12 bytes its Content-Length states;
			// the saved login time must then fall in 2020.
			client.Send(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 12\r\n\r\n0=1593561600"));
		});
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Open();
		scene.showLogin();
		// Runs up to 50 frames, each able to wait 0.1 s of real time on the pending request, until
		// the login panel shows.
		for (int i = 0; i < 50 && !Panels.Contains("Login"); i++) Engine.Frame(0.1f);
		Assert.Equal(2020, DateTime.Parse(DataUtil.GetString("LastLoginTime")).Year);
	}

	[Fact]
	public void RestoreGrantsRestoredPacksOnce()
	{
		Open();
		scene.ClickRecovery();
		PlayerPrefs.SetInt("IsRecovery", 0);
		// The product ids, as OpeningScene names them.
		IOSPaymentManager.instance.restored.AddRange(Regex.Matches(File.ReadAllText("../../../../src/OpeningScene.cs"), "\"(com[\\w.]+)\"").Select(m => m.Groups[1].Value));
		scene.ClickRecovery();
		int max = ConfigManager.Instance.RoleMaxLevel;
		// Expected values: roles 4 and 8 at RoleMaxLevel, the other roles at 2, pets 1 to 8 at
		// level 1, and DoubleRewardGot at 1.
		Assert.Equal(new[] { 2, 2, 2, max, 2, 2, 2, max, 1, 1, 1, 1, 1, 1, 1, 1, 1 }, Enumerable.Range(1, 8).Select(GameRecordUtil.GetRoleLevel)
			.Concat(Enumerable.Range(1, 8).Select(Pet_Manager.GetPetLevel)).Append(DataUtil.GetInt("DoubleRewardGot")));
		scene.ClickRecovery();
		Transform tips = UITipsShow.self.transform;
		// There are eleven tips so far, and the last one, at index 10, says the packs were
		// restored.
		Assert.Equal((6 + 5, "已恢复购买礼包"), (tips.childCount, tips.GetChild(10).GetComponent<UILabel>().text));
	}

	[Fact]
	public void TipRisesFadesAndGoes()
	{
		Open();
		UITipsShow.self.showAlertTip("hi");
		UILabel tip = UITipsShow.self.GetComponentInChildren<UILabel>();
		// A new tip starts 100 up and transparent. After 0.3 s it is at 250 and opaque, and it
		// then rises and fades. After 2.1 s in all it is destroyed, which the overloaded ==
		// reports as null.
		Assert.Equal(("hi", 100f, 0f), (tip.text, tip.transform.localPosition.y, tip.alpha));
		Run(0.3f);
		Assert.Equal((250f, 1f), (tip.transform.localPosition.y, tip.alpha));
		Run(1.4f);
		Assert.True(tip.transform.localPosition.y > 250 && tip.alpha < 1);
		Run(0.4f);
		Assert.True(tip == null);
	}
}

public class LevelTests : SceneTest
{
	GameObject level;
	/// <summary>
	/// The texture name shows which role's texture the spawn applied: role 3 is expected to give
	/// texture_xiongda.
	/// </summary>
	Material xiongEr = new Material { mainTexture = new Texture2D { name = "texture_xionger" } };

	public LevelTests()
	{
		level = new GameObject("Level");
	}

	static Transform Child(Transform parent, string name)
	{
		Transform child = new GameObject(name).transform;
		child.parent = parent;
		return child;
	}

	// The level's objects as its scene holds them, the role chosen.
	GameObject OpenLevel()
	{
		GameObject player = Child(level.transform, "Player").gameObject;
		player.transform.position = new Vector3(5, 0, 0);
		new GameObject("Camera").AddComponent<CameraControl>();
		GameObject managers = new GameObject("Managers");
		managers.AddComponent<PlayerControl>();
		managers.AddComponent<PetControl>();
		managers.AddComponent<RiderManager>();
		managers.AddComponent<PlayPanel>().AttackImage = managers.AddComponent<UISprite>();
		GameObject model = new GameObject("xiongEr");
		Child(model.transform, "body").gameObject.AddComponent<Renderer>().material = xiongEr;
		new GameObject("Game Complete").AddComponent<GameCompleteTrigger>().xiongEr = model;
		GameRecordUtil.SetInt("RoleID", 3);
		return player;
	}

	[Fact]
	public void SpawnReplacesThePlayerWithTheRolePrefab()
	{
		GameObject old = OpenLevel();
		// A Renderer on the shared role-3 prefab, PlayerList_1[2], marks the spawned copy.
		ConfigManager.Instance.PlayerList_1[2].AddComponent<Renderer>();
		InitPlayer.initPlayer();
		Transform player = GameObject.Find("Player").transform;
		Assert.True(old == null && player.GetComponent<Renderer>() != null && !InitPlayer.touch.activeSelf);
		Assert.Equal((level.transform, 5f, "texture_xiongda"), (player.parent, player.position.x, xiongEr.mainTexture.name));
		player.position = new Vector3(8, 0, 0);
		// The camera at 0 and the player at 5 gave an offset of -5, so after the player moves to
		// 8, one Update puts the camera at 3.
		Engine.Frame(0.1f);
		Assert.Equal(3, CameraControl.self.transform.position.x);

		RiderManager.instance.ride = new GameObject("Ride").transform;
		GameObject touch = InitPlayer.touch;
		// With a ride present, the new player goes under the ride and the touch object is kept.
		InitPlayer.initPlayer();
		Assert.Equal((RiderManager.instance.ride, touch), (InitPlayer.getPlayer().transform.parent, InitPlayer.touch));
		InitPlayer.InitTestPlayer();
		Assert.Equal(GameObject.Find("Player"), InitPlayer.getPlayer());
	}

	[Fact]
	public void ChangeRoleKeepsTheOldStateAndThePet()
	{
		OpenLevel();
		InitPlayer.initPlayer();
		PlayerControl.self.RealHP = 80;
		PlayerControl.self.isUseHammer = true;
		PetControl.instance.ChangePet(2, 3);
		InitPlayer.ChangeRole(5);
		TmpRecordMgr record = TSingleton<TmpRecordMgr>.Instance;
		Assert.Equal((3, 80f, 5, 5, "chuizi"), (record.OldRoleId, record.OldHp, record.ChangeRoleId, GameRecordUtil.GetInt("RoleID"), PlayPanel.self.AttackImage.spriteName));
		GameObject pet = GameObject.Find("Pet_2(Clone)");
		Assert.Equal((level.transform, 3), (pet.transform.parent, PetControl.instance.curPetLevel));

		PlayerControl.self.isUseHammer = false;
		PetControl.instance.curPetId = 0;
		InitPlayer.ChangeRole(1);
		// Without the hammer the other sprite shows, and with curPetId at 0 the old pet is
		// expected to be gone.
		Assert.True(PlayPanel.self.AttackImage.spriteName == "榛果" && pet == null && GameObject.Find("Pet_2(Clone)") == null);
	}

	[Fact]
	public void FactoryDestroysAfterTheDelay()
	{
		Assert.Same(Factory.Self, Factory.Self);
		Factory.Self.DestroyDelay(level, 1);
		// Nine frames, 0.9 s, fall short of the 1 s delay, and two more frames pass it.
		Run(0.9f);
		Assert.True(level != null);
		Run(0.2f);
		Assert.True(level == null);
	}

	[Fact]
	public void LocalizeGivesTheEnglishAndChinesePair()
	{
		LocalizeConfig config = level.AddComponent<LocalizeConfig>();
		config.localizations = new[] { new LocalString(), new LocalString { english = "Start", chinese = "开始" } };
		Assert.Equal(new[] { "Start", "开始" }, config.Get(1));
	}

	[Fact]
	public void RecordRestoresTheTreeWithDoRecordAndTheObjectWithout()
	{
		DoRecord doRecord = new GameObject("DoRecord").AddComponent<DoRecord>();
		Transform box = Child(level.transform, "Box"), a = Child(box, "a"), a1 = Child(a, "a1"), b1 = Child(Child(box, "b"), "b1");
		b1.localPosition = new Vector3(0, 1, 0);
		// Box is at (1, 2, 3), so b1's world y is 2 + 1 = 3 and a1's is 2.
		box.position = new Vector3(1, 2, 3);
		box.localScale = new Vector3(2, 2, 2);
		box.gameObject.AddComponent<Renderer>().lightmapIndex = 4;
		RecordInfo info = box.gameObject.AddComponent<RecordInfo>();
		info.prefabId = 7;
		// There are two passes. With DoRecord, the children come back, a1 to 2 and b1 to 3; after
		// it is destroyed, only Box's own transform is restored, leaving both at 2 + 5 = 7.
		for (int restored = 2; restored <= 7; restored += 5)
		{
			RecordData data = info.Serialized(9);
			Assert.Equal((7, 9, 3f, 2f, 4, level.transform), (data.prefabId, data.prefabUid, data.position.z, data.localScale.x, data.lightmap.lightmapIndex, data.mParent));
			a1.localPosition = b1.localPosition = new Vector3(0, 5, 0);
			box.position = new Vector3(9, 9, 9);
			Child(a, "unrecorded");
			info.Deserialize(data);
			Assert.Equal((3f, restored, restored == 2 ? 3 : 7), (box.position.z, a1.position.y, b1.position.y));
			if (restored == 2) Assert.Equal(new[] { (1, 0), (0, 0), (1, 0), (0, 1) }, doRecord.otherChildDataList.Select(d => (d.mDepth, d.mWidth)));
			// The stub destroys it at once, so the second pass runs without it.
			UnityEngine.Object.Destroy(doRecord.gameObject);
		}
	}
}
