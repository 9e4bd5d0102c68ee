/*
 * Holds the role table behind one Instance. Its constructor makes heroes with ids 1 to RoleCount
 * and loads one player prefab for each, so PlayerList_1[id - 1] belongs to role id.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConfigManager
{
	public static readonly ConfigManager Instance = new ConfigManager();

	public int RoleCount = 8;
	public int RoleMaxLevel = 10;
	//角色预设
	public List<GameObject> PlayerList_1 = new List<GameObject>();
	List<HeroData> heroList = new List<HeroData>();

	ConfigManager()
	{
		for (int id = 1; id <= RoleCount; id++)
		{
			heroList.Add(new HeroData { id = id });
			PlayerList_1.Add(Resources.Load("prefab/chr/Player_" + id, typeof(GameObject)) as GameObject);
		}
	}

	public HeroData GetHeroConfig(int id)
	{
		return heroList.Find(hero => hero.id == id);
	}

	//可切换的角色: 其他已解锁的角色
	public List<int> GetRoleChangeList(int roleId)
	{
		List<int> list = new List<int>();
		foreach (HeroData hero in heroList)
		{
			// A role counts as unlocked when its saved level is above zero, and the given role
			// itself is left out.
			if (hero.id != roleId && GameRecordUtil.GetRoleLevel(hero.id) > 0)
			{
				list.Add(hero.id);
			}
		}
		return list;
	}
}

public class HeroData
{
	public int id;
}
