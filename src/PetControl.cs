/*
 * Remembers the current pet's id and level, and spawns the pet prefab at the player's position and
 * rotation as a sibling under the player's parent. DestroyCurrentPet removes the pet spawned last.
 */
using UnityEngine;

public class PetControl : MonoBehaviour
{
	public static PetControl instance;
	public int curPetId;
	public int curPetLevel;
	GameObject pet;

	void Awake()
	{
		instance = this;
	}

	public void DestroyCurrentPet()
	{
		Destroy(pet);
	}

	//宠物放在角色旁边
	public void ChangePet(int petId, int level)
	{
		curPetId = petId;
		curPetLevel = level;
		Transform player = InitPlayer.getPlayer().transform;
		pet = Instantiate(Resources.Load("prefab/pet/Pet_" + petId, typeof(GameObject)), player.position, player.rotation) as GameObject;
		pet.transform.parent = player.parent;
	}
}
