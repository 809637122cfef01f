using UnityEngine;

[System.Serializable]
public class camstatus : MonoBehaviour
{
		/// <summary>
		/// Static, so Status reads it without an instance.
		/// </summary>
		[System.NonSerialized]
		public static int status;//0 while driving, 1 when the game is over
}
