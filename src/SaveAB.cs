using UnityEngine;

[System.Serializable]
public class SaveAB : MonoBehaviour
{
		[System.NonSerialized]
		public static int dollar=1550;//dollar amount
		[System.NonSerialized]
		public static int exp;//the experience for leveling
		[System.NonSerialized]
		public static int lvl;//level of the player
		[System.NonSerialized]
		public static bool vibi=true;//vibration setting
		[System.NonSerialized]
		public static bool detail;//for mobile reduce quality of the road shadows
		[System.NonSerialized]
		public static bool soundi=true;//audio setting
		[System.NonSerialized]
		public static bool musiki=true;//music setting
		/// <summary>
		/// PlayerCar's Start copies it into its strg field for steering: 1 means the touch buttons
		/// and 0 means the joystick.
		/// </summary>
		[System.NonSerialized]
		public static int controli=1;//control setting
		[System.NonSerialized]
		public static int stars;
		[System.NonSerialized]
		public static int highscore_endless_points;
		[System.NonSerialized]
		public static int highscore_endless_dist;
		void Start(){}
		void Awake(){}
		void Update(){}
}
