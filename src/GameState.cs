/*
 * Holds the current game state in one static field.
 */
using UnityEngine;

public class GameState : MonoBehaviour 
{
    public static eGameState state;
}
