// The example: plays the engine's part for the game's scripts. It lays out the scene that
// PlayerCar's fields point at, runs frames of 0.02 s and turns typed commands into touches,
// joystick moves, collisions and near misses, printing what the player would see and hear.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public class Scene
{
	/// <summary>
	/// Settings go into statics before PlayerCar's Start runs at the end of the constructor, so
	/// Start sees them; unknown ones are reported and skipped.
	/// </summary>
	public static string[] buttons={"left","right","gas","brake","nos"};//screen areas of 100 px, from the left
	public GameObject car=new GameObject("car");
	public PlayerCar player;
	public MonoBehaviour[] behaviours;

	public Scene(params string[] settings){
		foreach (string s in settings){//as the menu sets them before a race
			if (s=="joystick") SaveAB.controli=0;
			else if (s=="time") PlayerCar.mode=1;
			else if (s=="nosound") SaveAB.soundi=false;
			else if (s=="novibration") SaveAB.vibi=false;
			else Console.WriteLine("unknown setting: "+s);
		}
		car.AddComponent<AudioSource>();//engine sound
		car.AddComponent<Rigidbody>();
		player=car.AddComponent<PlayerCar>();
		// DeclaredOnly keeps inherited Component fields out; a field of any other type, such as a
		// number, keeps its value because o stays null.
		foreach (FieldInfo f in typeof(PlayerCar).GetFields(BindingFlags.Public|BindingFlags.Instance|BindingFlags.DeclaredOnly)){//an object for each field
			object o=null;
			if (f.FieldType==typeof(AudioClip)) o=new AudioClip{name=f.Name};
			else if (f.FieldType==typeof(GameObject)) o=new GameObject(f.Name);
			else if (f.FieldType==typeof(Transform)) o=new GameObject(f.Name).transform;
			else if (typeof(Component).IsAssignableFrom(f.FieldType)) o=new GameObject(f.Name).AddComponent(f.FieldType);
			// && binds tighter than ||, so timeisup is hidden whatever its type.
			if (o is GUIText && f.Name!="tacho" || f.Name=="timeisup") ((Component)o).active=false;//hidden until the game shows them
			if (o!=null) f.SetValue(player,o);
		}
		// Button i covers x from i*100 up to just under i*100+100.
		for (int i=0;i<buttons.Length;i++) Button(buttons[i]).pixelInset=new Rect(i*100,0,100,100);
		player.explosion.active=false;//shown when the car dies
		player.cam.AddComponent<Animation>();
		player.targetcube.position=new Vector3(0,0,20);//ahead of the car
		player.targetcube.rotation=Quaternion.Euler(0,180,0);//faces the car, so its right is the car's left
		player.targetwheel.position=new Vector3(0,0,1);//straight ahead of the wheel
		player.targetwheelleft.position=new Vector3(-1,0,1);
		player.targetwheelright.position=new Vector3(1,0,1);
		behaviours=new MonoBehaviour[]{player,new GameObject("go").AddComponent<go>()};
		foreach (MonoBehaviour b in behaviours) Call(b,"Start");
	}

	/// <summary>
	/// Only left and right are fields under the bare name; gas is read from gasbutton. A name with
	/// no such field throws.
	/// </summary>
	public GUITexture Button(string name) => (GUITexture)typeof(PlayerCar).GetField(name=="left" || name=="right" ? name : name+"button").GetValue(player);

	static void Call(MonoBehaviour b, string method, params object[] args){//as the engine calls its messages
		b.GetType().GetMethod(method,BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic)?.Invoke(b,args);
	}

	public void Frame(string button=null){//one frame of 0.02 s, a finger on each button named, joined by +
		// Scaled by timeScale, so at 0.2 a frame moves the clocks by only 0.004 s.
		Time.deltaTime=0.02f*Time.timeScale;
		Time.time+=Time.deltaTime;
		Vector3 p=player.targetcube.position;
		p.z=car.transform.position.z+20;//the camera rig carries it along the road
		player.targetcube.position=p;
		// Each finger lands mid-button: left+brake gives touches at x 50 and 350; a name not in
		// buttons lands at -50, on no button.
		Input.touches=button==null ? new Touch[0] : Array.ConvertAll(button.Split('+'),b => new Touch{position=new Vector2(Array.IndexOf(buttons,b)*100+50,50)});
		// All FixedUpdates run before any Update, the player before go.
		foreach (MonoBehaviour b in behaviours) Call(b,"FixedUpdate");
		foreach (MonoBehaviour b in behaviours) Call(b,"Update");
	}

	public string Run(string line){//one typed command, then what the player sees
		string[] w=line.Split(' ',StringSplitOptions.RemoveEmptyEntries);
		if (w.Length==0) return Status();
		string c=w[0];
		int n=0;
		float x=0;
		// Any +-joined mix of the four, so left+brake drives; nos is left out here and takes one
		// frame.
		if (c=="wait" || Array.TrueForAll(c.Split('+'),b => b=="gas" || b=="brake" || b=="left" || b=="right")){
			if (w.Length!=2 || !int.TryParse(w[1],out n) || n<1) return "malformed command: "+line+" (say "+c+" N)";
			for (int i=0;i<n;i++) Frame(c=="wait" ? null : c);
		} else if (c=="joy"){
			// Invariant culture, so 0.5 parses on any locale.
			if (w.Length!=3 || !float.TryParse(w[1],NumberStyles.Float,CultureInfo.InvariantCulture,out x) || !int.TryParse(w[2],out n) || n<1) return "malformed command: "+line+" (say joy X N)";
			player.joy.position=new Vector2(x,0);
			for (int i=0;i<n;i++) Frame();
			player.joy.position=new Vector2(0,0);//thumb lifted
		} else if (w.Length>1 && (c=="nos" || c=="crash" || c=="police" || c=="far" || c=="near" || c=="close")) return "malformed command: "+line+" (say "+c+")";
		else if (c=="nos") Frame(c);
		else if (c=="crash" || c=="police"){//a traffic car's or the police's collider
			GameObject other=new GameObject(c=="police" ? "Police(Clone)" : "Car(Clone)");
			other.tag="car";
			// Two units ahead, with the normal pointing back at the car.
			ContactPoint contact=new ContactPoint{point=car.transform.position+Vector3.forward*2,normal=Vector3.back};
			Call(player,"OnCollisionEnter",new Collision{gameObject=other,contacts=new ContactPoint[]{contact}});
			Frame();
		} else if (c=="far" || c=="near" || c=="close"){//as a traffic car's trigger sets them
			if (c=="far") PlayerCar.near1=true;
			if (c=="near") PlayerCar.near2=true;
			if (c=="close") PlayerCar.near3=true;
			Frame();
		} else return "unknown command: "+line;
		return Status();
	}

	public string Status(){
		// Heading is degrees off the road: 0 straight ahead, 90 facing +x.
		Vector3 p=car.transform.position, f=car.transform.rotation*Vector3.forward;
		string s=string.Format(CultureInfo.InvariantCulture,"time {0:0.00} speed {1:0.0} health {2:0} nos {3:0.0} score {4} multi {5} crashes {6} x {7:0.00} heading {8:0.0} engine {9}",
			Time.time,PlayerCar.speed,PlayerCar.leben,PlayerCar.nos,autobahnControl.score,PlayerCar.multi,autobahnControl.crashes,p.x,Math.Atan2(f.x,f.z)*180/Math.PI,
			player.audio.enabled ? player.audio.pitch.ToString("0.00",CultureInfo.InvariantCulture) : "off");
		foreach (FieldInfo fi in typeof(PlayerCar).GetFields(BindingFlags.Public|BindingFlags.Instance|BindingFlags.DeclaredOnly))
			if (fi.GetValue(player) is GUIText t && t.active) s+=" | "+fi.Name+(t.text=="" ? "" : " "+t.text.Replace("\n"," "));
		// Only red has r of 1; the gray default has 0.5.
		if (player.lebensbar.color.r==1) s+=" | red health bar";
		if (player.timeisup.active) s+=" | time is up";
		if (player.smokeleft.emit) s+=" | wheel smoke";
		if (player.enginesmoke.emit) s+=" | engine smoke";
		if (player.explosion.active) s+=" | explosion";
		if (camstatus.status==1) s+="\ngame over";
		return s;
	}

	public static void Main(string[] args){
		Scene scene=new Scene(args);
		Console.WriteLine(scene.Status());
		for (string line;(line=Console.ReadLine())!=null;) Console.WriteLine(scene.Run(line));
	}
}
