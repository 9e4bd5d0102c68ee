/*
 * Only holds the xiongEr object for other code to read.
 */
using UnityEngine;

public class GameCompleteTrigger : MonoBehaviour
{
	public GameObject xiongEr;
}
