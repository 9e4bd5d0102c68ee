/*
 * Replaces the placeholder object named Player with the character prefab chosen by the saved role
 * id. The new character keeps the placeholder's position, rotation and parent, the camera is
 * pointed at it, and the placeholder is destroyed. The touch-input object is created once and kept
 * in a static field across swaps. ChangeRole wraps initPlayer: it removes the pet, records the old
 * role and HP, saves the new role id, rebuilds the player, updates the attack button sprite and
 * restores the previous pet.
 */
using UnityEngine;
using ZPStudio;

public class InitPlayer : MonoBehaviour {
	public static GameObject touch;

	public static bool hideJoystick;
	/// <summary>
	/// Last character created by initPlayer or InitTestPlayer; getPlayer returns it.
	/// </summary>
	static GameObject curPlayer = null;
	public static void initPlayer(){
		GameObject player = GameObject.Find("Player");
		Vector3 position= player.transform.position;
		Quaternion rotation = player.transform.rotation;
		Transform parent=  player.transform.parent;
		int roleid= GameRecordUtil.GetInt("RoleID");
		
        HeroData hero = ConfigManager.Instance.GetHeroConfig(roleid);
		// Role ids are 1-based here: role 3 picks PlayerList_1[2].
		curPlayer =  Instantiate (ConfigManager.Instance.PlayerList_1 [roleid - 1], position, rotation) as GameObject;
		curPlayer.SetActive(true);
		curPlayer.transform.parent = parent;
		// Renamed so that later lookups by name, including the next role change, find this
		// character.
		curPlayer.transform.name = "Player";

        // Created only on the first swap; later swaps reuse the same object.
        if (null == touch)
        {
            touch = Instantiate(Resources.Load("EasyTouch", typeof(GameObject)), position, rotation) as GameObject;
            touch.transform.parent = parent;
            //因无动态加载joystick的功能 暂时采用隐藏不用的方式
            touch.SetActive(false);
        }
		
		//替换熊二的贴图
		if(roleid==3)
		{
			//获取熊二的贴图
			GameObject gameCompleteTrigger = GameObject.Find("Game Complete");
            if (gameCompleteTrigger != null)
            {
                GameObject gcxiongEr = gameCompleteTrigger.GetComponent<GameCompleteTrigger>().xiongEr;
                Texture2D xiongerTexture = Resources.Load("texture/chr/texture_xiongda", typeof(Texture2D)) as Texture2D;
                changeTexture(gcxiongEr.transform, "texture_xionger", xiongerTexture);
            }
        }
		
		CameraControl.self.SetTarget (curPlayer);
		
		
		// Destroy takes effect at the end of the frame, so the old Player still exists for the
		// rest of this call.
		Destroy(player);
        if (RiderManager.instance.IsRidering)
        {
            PlayerControl.self.SetRideParents();
        }
    }

	// 测试角色专用方法 
	public static void InitTestPlayer()
	{
		WDebug.WLog("InitTestPlayer初始化角色");
		GameObject player = GameObject.Find("Player");
		Vector3 position= player.transform.position;
		Quaternion rotation = player.transform.rotation;
		Transform parent=  player.transform.parent;

		string curPlayerPath ="prefab/chr/Player_XD";
		curPlayer = Instantiate(Resources.Load(curPlayerPath,typeof(GameObject)), position, rotation) as GameObject;
		curPlayer.SetActive(true);
		curPlayer.transform.parent = parent;
		curPlayer.transform.name = "Player";

		if(null == touch)
		{
			touch = Instantiate(Resources.Load("EasyTouch", typeof(GameObject)), position, rotation) as GameObject;
			touch.transform.parent = parent;
		}
		
		CameraControl.self.SetTarget (curPlayer);


        Destroy(player);
	}


    public static void ChangeRole(int roleId)//切换角色入口
    {
        //先销毁宠物
        PetControl.instance.DestroyCurrentPet();
        //记录目前角色状态
        TSingleton<TmpRecordMgr>.Instance.OldRoleId = GameRecordUtil.GetInt("RoleID");
        TSingleton<TmpRecordMgr>.Instance.OldHp = PlayerControl.self.RealHP;
        // Pet id and level are read after DestroyCurrentPet. The pet is restored at the end only
        // when both values are above zero.
        int OldpetId = PetControl.instance.curPetId;
        int OldpetLevel = PetControl.instance.curPetLevel;
        //换装
        GameRecordUtil.SetInt("RoleID", roleId);
        TSingleton<TmpRecordMgr>.Instance.ChangeRoleId = GameRecordUtil.GetInt("RoleID");
        // initPlayer reads RoleID from the record again, so the new id must be saved before this
        // call.
        initPlayer();

		// isUseHammer is read from the newly created character, so this step has to run after
		// initPlayer.
		if (PlayerControl.self.isUseHammer) 
		{
			PlayPanel.self.AttackImage.spriteName = "chuizi";
		} 
		else 
		{
			PlayPanel.self.AttackImage.spriteName = "榛果";
		}

		PlayPanel.self.AttackImage.MakePixelPerfect();

        // 宠物处理
        if (OldpetId > 0 && OldpetLevel > 0)
        {
            PetControl.instance.ChangePet(OldpetId, OldpetLevel);
        }
    }

	/// <summary>
	/// Depth-first search from tran. A node whose renderer's main texture has the given name gets
	/// the new texture, and its children are not searched. Any other node searches each of its
	/// children in turn.
	/// </summary>
	public static void changeTexture(Transform tran,string oldTextureName,Texture2D newTexture)
	{
		if(tran.GetComponent<Renderer>()!=null&&tran.GetComponent<Renderer>().material!=null
		   &&tran.GetComponent<Renderer>().material.mainTexture!=null
		   &&tran.GetComponent<Renderer>().material.mainTexture.name==oldTextureName)
		{
			tran.GetComponent<Renderer>().material.mainTexture=newTexture;
		}
		else
		{
			for(int i=0;i<tran.childCount;i++)
			{
				changeTexture(tran.GetChild(i),oldTextureName,newTexture);
			}
		}
	
		
	}
	public static GameObject getPlayer() {
		return curPlayer;
	}
}
