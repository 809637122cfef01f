// Stand-in for the on-screen joystick of Unity's mobile standard assets: the example sets
// position as the player's thumb would.
using UnityEngine;

public class Joystick : MonoBehaviour
{
	public Vector2 position;//thumb position, -1 to 1
}
