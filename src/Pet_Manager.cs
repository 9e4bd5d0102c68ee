/*
 * Saves pet levels under PetLevel plus the id; an unsaved pet reads as level 0.
 */
using UnityEngine;

public static class Pet_Manager
{
	public static int GetPetLevel(int petId)
	{
		return PlayerPrefs.GetInt("PetLevel" + petId, 0);
	}

	public static void SetPetLevel(int petId, int level)
	{
		PlayerPrefs.SetInt("PetLevel" + petId, level);
	}
}
