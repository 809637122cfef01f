using UnityEngine;

[System.Serializable]
public class go : MonoBehaviour
{
		[System.NonSerialized]
		public static float timer;//time when the start countdown ends
		void Start(){
			// Runs as the scene is built, so 150 frames of 0.02 s.
			timer=Time.time+3;//3 seconds countdown
		}
}
