using UnityEngine;

[System.Serializable]
public class autobahnControl : MonoBehaviour
{
		/// <summary>
		/// Static, so it outlives a scene; the tests reset it.
		/// </summary>
		[System.NonSerialized]
		public static int score;//race score, near misses add to it
		[System.NonSerialized]
		public static int crashes;//crash counter for achievement
}
