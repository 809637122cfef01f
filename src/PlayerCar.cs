using UnityEngine;

[System.Serializable]
public class PlayerCar : MonoBehaviour
{
	public Joystick joy;//joystick object
	public GUIText gyro;//debug gui
	public GUIText gyro1;//debug gui
	public GUIText gyro2;//debug gui
	public GameObject carwheel;//?
	
	public GUITexture leftshow;//left hint gui
	public GUITexture rightshow;//right hint gui
	
	
	public GameObject rotobj;//steer wheel object
	//SFX
	public AudioSource SFX;//collision audio source and death
	public AudioSource SFX2;//combo audio source
	public AudioClip crash1;//collision sound 1
	public AudioClip crash2;//collision sound 2
	public AudioClip crash3;//collision sound 3
	public AudioClip nossound;//nos sound
	public AudioClip brakesound;//brake sound
	public AudioClip combosound;//combo sound
	public float csoundtimer;//timer for the combo sound
	public AudioClip zischen;//sound for exhause/combo
	public float bst;//?
	public AudioClip expsound;//sound of death
	
	//statics
	[System.NonSerialized]
	public static int strg=1;//steer setting (gyro)
	[System.NonSerialized]
	public static float leben=100f;//health
	
	//timer
	public float timerleft;//last left touch
	public float timerright;//last right touch
	public float timerbrake;//last brake touch
	public float timernos;//last nos touch
	//control
	public float gyrosteer;//debug for steer control with gyroscope
	public float gyrostart;//debug for steer control with gyroscope
	public int gyrohilf;//debug for steer control with gyroscope
	
	public GUITexture left;//left buttonobject
	public GUITexture right;//right button object
	public Transform targetcube;//for steer calculation
	
	
	public Transform targetwheel;//for turning wheel
	public Transform targetwheelleft;//for left turning wheel
	public Transform targetwheelright;//for right turning wheel
	
	//multitual
	[System.NonSerialized]
	public static double multi;//multiplier
	[System.NonSerialized]
	public static float multitimer;//timer for multiplier
	public GUIText multigui;//multiplier gui
	
	public float acc=0.5f;//acceleration
	//timemode
	[System.NonSerialized]
	public static int mode;//gamemode
	public GUITexture timeisup;//timout image
	[System.NonSerialized]
	public static int timemodehilf;//timemode hilf
	[System.NonSerialized]
	public static float timemodetimer;//timer for time mode
	public GUIText timertxt;//time gui
	
	
	public int maxspeed=90;//maxspeed
	public GUITexture lebensbar;//health bar gui object
	public GameObject cam;//camera
	[System.NonSerialized]
	public static GameObject fireleft;//not used
	[System.NonSerialized]
	public static GameObject fireright;//not used
	//smoke for the wheels
	public float smoketimer;//timer for smoke emitters
	public ParticleEmitter smokeleft;//Emitter for smoke wheelsl
	public ParticleEmitter smokeright;//Emitter for smoke wheelsl
	public ParticleEmitter enginesmoke;//Emitter for low health smoke
	public GameObject explosion;//explosion prefab
	[System.NonSerialized]
	public static bool dead;//player status
	public GameObject wheel;//steer wheel object
	public float wheeltimer;//timer for steer wheel calculation
	
	//near miss stuff
	[System.NonSerialized]
	public static bool near1;//normal miss
	[System.NonSerialized]
	public static bool near2;//near miss
	[System.NonSerialized]
	public static bool near3;//close miss
	
	//miss gui
	public GUIText neartxt1;//normal miss
	public GUIText neartxt2;//near miss
	public GUIText neartxt3;//close miss
	
	public GUIText combomiss;//combo missed
	public float misstimer;
	[System.NonSerialized]
	public static float nostimer;
	[System.NonSerialized]
	public static float nos;
	
	public GUITexture nosbar;//nos bar gui object
	public GUITexture nosbutton;//nos button gui object
	public GUITexture brakebutton;//brake button gui object
	public GUITexture gasbutton;//gas button gui object
	
	[System.NonSerialized]
	public static bool brake;//brake status
	public int speedint;//used for speed
	public float turnspeed;//steer speed
	private Transform wheelstartpos;
	public float turnspeedgui;//steer speed for gui
	[System.NonSerialized]
	public static float speed;//speed
	
	//crash
	[System.NonSerialized]
	public static float crashtimer;//timer to slow down the time after collision
	
	public float godtimer;//God mode after collision
	[System.NonSerialized]
	public static bool crashed;//crashed status
	//ram object
	public Transform ram;//ram effect prefab
	public Transform ram2;//ram object/player
	
	//tacho
	public GUIText tacho;//tacho gui
	public float gear1;//max speed for first gear
	public float gear2;//max speed for second gear
	public float gear3;//max speed for third gear
	public float gear4;//max speed for fourth gear

	
	[System.NonSerialized]
	public static int handling=70;//handling of the player
		
	[System.NonSerialized]
	public static float max=299;//normal max speed
	[System.NonSerialized]
	public static float low=200;//normal max speed
	[System.NonSerialized]
	public static float besch=1.3f;//normal acceleration
	

	void OnCollisionEnter(Collision collision){
		if (collision.gameObject.tag == "car") {
			ContactPoint contact = collision.contacts[0];
			Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
			Vector3 pos = contact.point;
			Instantiate(ram, pos, rot);
		}//Ram Effect for collision
		
		//generell crash stuff
		if(collision.gameObject.tag == "car" && crashed==false && godtimer<Time.time)//get colission with other object
		{
			// One random value picks the crash sound; n of exactly 0.2 or 0.4 still falls in a
			// band because of the <= and >= checks.
			float n = Random.value;
			//crash sound
			if (n <= 0.2f) SFX.audio.PlayOneShot(crash1);//play crash1 sound
			if (n > 0.2f && n < 0.4f) SFX.audio.PlayOneShot(crash2);//play crash2 sound
			if (n >= 0.4f && n < 0.6f) SFX.audio.PlayOneShot(crash3);//play crash3 sound
			if (n >= 0.6f && n < 0.8f) SFX.audio.PlayOneShot(crash2);//play crash2 sound
			if (n >= 0.8f && n <= 1)  SFX.audio.PlayOneShot(crash1);//play crash1 sound
			//increase crashcounter for achievement
			autobahnControl.crashes++;
			//cam shake effect
			cam.animation.Play("cam_shake",PlayMode.StopAll);
			if (camstatus.status==0 && SaveAB.vibi)Handheld.Vibrate();//vibration for Android/iOS
			// Ten hits take full health to zero.
			leben-=10;//less health
			//if the collision was not with the police
			if(collision.gameObject.name!="Police(Clone)" )
			{
				//crash sound
				if (n <= 0.2f) SFX.audio.PlayOneShot(crash1);//play crash1 sound
				if (n > 0.2f && n < 0.4f) SFX.audio.PlayOneShot(crash2);//play crash2 sound
				if (n >= 0.4f && n < 0.6f) SFX.audio.PlayOneShot(crash3);//play crash3 sound
				if (n >= 0.6f && n < 0.8f) SFX.audio.PlayOneShot(crash2);//play crash2 sound
				if (n >= 0.8f && n <= 1)  SFX.audio.PlayOneShot(crash1);//play crash1 sound
				
				// Police hits cost health but not speed; other cars take 30 off when faster than
				// 100.
				if (speed > 100)speed-=30;//slow down the car when collide with other cars
			}
			crashtimer=Time.time+0.13f;//make crash slow down
			smoketimer=Time.time+1f;//start wheel smoke
		}   
	}
	void Start(){strg=SaveAB.controli;}//steer with the control setting
	void FixedUpdate()//not friction sec
	{
		
		// Upward speed above 3 is cut to zero so impacts cannot launch the car; smaller upward
		// speeds are kept.
		if (rigidbody.velocity.y > 3) {
			Vector3 vel = rigidbody.velocity;
			vel.y = 0;
			rigidbody.velocity=vel;
		}//velocity to 0 when go to high 
		
		// Forward and sideways rigidbody velocity is always cleared here, so movement comes only
		// from Translate in Update, not from physics.
		if (rigidbody.velocity.z > 0 || rigidbody.velocity.z < 0) {
			Vector3 vel = rigidbody.velocity;
			vel.z = 0;
			rigidbody.velocity=vel;
		}//velocity to 0 when go to forward
		
		if (rigidbody.velocity.x > 0 || rigidbody.velocity.x < 0) {
			Vector3 vel = rigidbody.velocity;
			vel.x = 0;
			rigidbody.velocity=vel;
		}//velocity to 0 when go to left or right
		
	}
	void Update()//not friction sec
	{
		// Gears are fractions of max: with max 299 they are about 74.75, 99.67, 199.33 and 299.
		gear1=max/4;
		gear2=max/3;
		gear3=max/1.5f;
		gear4=max;
		//button animation start
		if (timerbrake>Time.time) SetAlpha(brakebutton,0.2f); else SetAlpha(brakebutton,0.5f);
		if (timerleft>Time.time) SetAlpha(leftshow,0.2f); else SetAlpha(leftshow,0.5f);
		if (timerright>Time.time) SetAlpha(rightshow,0.2f); else SetAlpha(rightshow,0.5f);
		if (nostimer>Time.time) SetAlpha(nosbutton,0.2f); else SetAlpha(nosbutton,0.5f);
		//buttonanimation end
		if (camstatus.status==0 && SaveAB.soundi) audio.enabled=true; else audio.enabled=false;//turn off audio in menus
		//pitch of engine sound
		if (speedint < gear1) audio.pitch=speedint/gear1+2;
		if (speedint>gear1 && speedint<gear2) audio.pitch=speed/gear2+2;
		if (speedint>gear2 && speedint<gear3) audio.pitch=speed/gear3+1.7f;
		if (speedint>gear3 && speedint<gear4) audio.pitch=speed/gear4+1.5f;
		//pitch of engine sound end
		if (PlayerCar.mode==1 && camstatus.status==0) {
			if (timemodehilf==0){
				// Time mode runs 64 seconds from the first frame it is seen; timemodehilf keeps it
				// from restarting, so it must be reset to 0 before another run.
				timemodetimer=Time.time+64;
				timemodehilf=1;
			}//timer for 1 minute
			if(timemodetimer<=Time.time){
				timeisup.active=true;
				dead=true;
				camstatus.status=1;
			}//timeisup at 0
			timertxt.active=true;
			// Cast truncates toward zero, so the display shows 63 right after start and 0 during
			// the last second; after expiry it can go negative for one frame.
			int timeint=(int)(timemodetimer-Time.time);
			timertxt.text=""+timeint;
		} else //time disable
			timertxt.active=false;
		//everything alive?
		if (!dead && camstatus.status==0) {
			// Health and nos are clamped before use so the bars and the death check see values
			// between 0 and 100.
			if (leben>100) leben=100;//max health 100
			if (leben<0) leben=0;//min health 0 =dead
			if (nos>100) nos=100;
			if (nos<0) nos=0;
			speedint=(int)speed;//speed to int
			tacho.text=""+speedint;//tacho update for gui
			
			if (crashtimer>Time.time) {
				// While crashtimer is ahead, time runs at a fifth of normal speed with a smaller
				// physics step; 0.13 seconds of real crash delay therefore lasts longer on screen,
				// because Time.time also slows.
				Time.timeScale=0.2f;//slow down after crashed
				Time.fixedDeltaTime=0.005f;//value for more returnforce
			} else {
				Time.timeScale=1;
				Time.fixedDeltaTime=0.022f;//usual valve
			}
			if (brake==true){
				if (speed > 5) {
					acc=-4;//deceleration
					speed-=5;//start deceleration
					smokeleft.emit=true;//smoke left wheel
					smokeright.emit=true;//smoke right wheel
				} else acc=0;//dont slip backwards
			} else {
				if (smoketimer>Time.time) {
					smokeleft.emit=true;//smoke left wheel
					smokeright.emit=true;//smoke right wheel
				} else {
					smokeleft.emit=false;//dont smoke left wheel
					smokeright.emit=false;//dont smoke right wheel
				}
				if (nostimer>Time.time && nos>0) {//driving with nos
					acc=2;//max acc for nos
					maxspeed=(int)max;//max speed inscrease by nos
					nos-=0.2f;//nos leak
				} else {
					maxspeed=(int)low;
					acc=besch;
				}
			}
			//enginesmoke
			if (leben < 30) {
				lebensbar.color=Color.red;
				SetAlpha(lebensbar,0.5f);
				enginesmoke.emit=true;
			} else {
				lebensbar.color=Color.gray;
				SetAlpha(lebensbar,0.5f);
				enginesmoke.emit=false;
				explosion.active=false;
			}
			//enginesmoke
			//health to gui bar
			float h=leben/120;
			Vector3 healthscale=lebensbar.transform.localScale;
			healthscale.x=h;
			lebensbar.transform.localScale=healthscale;
			//health to gui bar over
			//player dead
			if (leben <= 0){
				if (!dead) SFX.audio.PlayOneShot(expsound);
				Vector3 deadscale=lebensbar.transform.localScale;
				deadscale.x=0;
				lebensbar.transform.localScale=deadscale;
				explosion.active=true;
				dead=true;
				Vector3 vel=rigidbody.velocity;
				vel.y+=200;
				vel.z-=50;
				rigidbody.velocity=vel;
				camstatus.status=1;
				
			}//player dead over
			//multi gui
			if (multitimer>Time.time) {
				multigui.active=true;
				multigui.text="Combo\nx"+multi;
			} else {
				multigui.active=false;
				multi=1;
			}
			//multi gui over
			//nosbar to gui
			float nosg=nos/260;
			Vector3 nosscale=nosbar.transform.localScale;
			nosscale.y=nosg;
			nosbar.transform.localScale=nosscale;
			//nosbar to gui  over
			//missing near calculation
			if(near1==true || near2==true || near3==true)//missed the car?
				if (misstimer - Time.time<1 && misstimer-Time.time>0 && speedint>130){//accept miss range
					combomiss.active=true;//combo was missed
					multitimer=Time.time+2.5f;//timer for resetting to 1 if no new miss
					multi+=0.25f;//increase multiplikator
					autobahnControl.score=(int)(autobahnControl.score+50*multi);//more points for combo out
					neartxt1.active=false;//hide short miss
					neartxt2.active=false;//hide near miss
					neartxt3.active=false;//hide close miss
					// csoundtimer keeps the combo sounds at least 0.5 seconds apart when several
					// misses land together.
					if (csoundtimer<Time.time){
						SFX.audio.PlayOneShot(zischen);//exhaust sound
						// Combo sound pitch follows the multiplier: x1.25 plays at 0.25, x5 at 1.
						SFX2.audio.pitch=(float)(multi/5);
						SFX2.audio.PlayOneShot(combosound);//combo bg sound
						csoundtimer=Time.time+0.5f;//timer for combo/exhaust sound
					}
				}
			// Each miss kind is checked only when the closer kind is not also set, so one pass
			// awards one kind. Every miss adds 0.25 to the multiplier before scoring, so a far
			// miss at x1 gives 12 points, not 10.
			if (near1==true && near2==false && speedint>130) {//short near miss
				nos+=0.2f;//increse nos for nearmiss
				multitimer=Time.time+2.5f;//timer for resetting to 1 if no new miss
				multi+=0.25f;//increase multiplikator
				autobahnControl.score=(int)(autobahnControl.score+10*multi);//more points
				neartxt1.text="Farmiss\n+10";//hint gui
				neartxt1.active=true;//show gui
				near1=false;//reset near miss
				misstimer=Time.time+2;//time for combo reset
				if (csoundtimer<Time.time){
					SFX.audio.PlayOneShot(zischen);//exhaust sound
					SFX2.audio.pitch=(float)(multi/5);
					SFX2.audio.PlayOneShot(combosound);//combo bg sound
					csoundtimer=Time.time+0.5f;//timer for combo/exhaust sound
				}
			}
			if (near2==true && near3==false && speedint>130) {//near miss
				nos+=0.5f;//increse nos for nearmiss
				multitimer=Time.time+2.5f;//timer for resetting to 1 if no new miss
				multi+=0.25f;//increase multiplikator
				autobahnControl.score=(int)(autobahnControl.score+20*multi);//more points
				neartxt2.text="Nearmiss\n+30";//hint gui
				neartxt1.active=false;//hide farmiss
				neartxt2.active=true;//show gui
				near2=false;//reset near miss
				misstimer=Time.time+2;//time for combo reset
				if (csoundtimer<Time.time){
					SFX.audio.PlayOneShot(zischen);//exhaust sound
					SFX2.audio.pitch=(float)(multi/5);
					SFX2.audio.PlayOneShot(combosound);//combo bg sound
					csoundtimer=Time.time+0.5f;//timer for combo/exhaust sound
				}
			}
			if (near3==true && speedint>130) {//close miss
				nos+=0.8f;//increse nos for nearmiss
				multitimer=Time.time+2.5f;//timer for resetting to 1 if no new miss
				multi+=0.25f;//increase multiplikator
				neartxt3.text="Closemiss\n+60";//hint gui
				neartxt1.active=false;//hide farmiss
				neartxt2.active=false;//hide nearmiss
				neartxt3.active=true;//show gui
				autobahnControl.score=(int)(autobahnControl.score+30*multi);//more points
				near3=false;//reset near miss
				misstimer=Time.time+2;//time for combo reset
				if (csoundtimer<Time.time){
					SFX.audio.PlayOneShot(zischen);//exhaust sound
					SFX2.audio.pitch=(float)(multi/5);
					SFX2.audio.PlayOneShot(combosound);//combo bg sound
					csoundtimer=Time.time+0.5f;//timer for combo/exhaust sound
				}
			}
			if (neartxt3.active==true){//deactivate all other guis
				neartxt1.active=false;
				neartxt2.active=false;
				}
			if (neartxt2.active==true) 
				neartxt1.active=false;
			//missing near calculation over
			if (godtimer>Time.time) rigidbody.isKinematic = true; else rigidbody.isKinematic = false;//God mode
			if (crashed==false) {//ok to drive?
				if (speed>1) speed-=0.1f;//normal decceleration
				
				// Above the limit the car loses 0.4 per frame in total with the normal drag, until
				// it is back under maxspeed once nos ends.
				if (speed>maxspeed && nostimer<Time.time) speed-=0.3f;//decceleration througth nos
				
				if (go.timer<Time.time)//waiting for countdown
				transform.Translate(Vector3.forward * speed * Time.deltaTime);
				lookAt_only();//turn player to target cube
				
				if (strg==1)//steer gyroscope
				{
					left.active=true;//enable both sides steer buttons
					right.active=true;//enable both sides steer buttons
				}
				if (strg==0)//steer joystick
				{
					//enable drive with joystick at old setting
					left.active=false;//disable both sides steer buttons
					right.active=false;//disable both sides steer buttons
					wheel.active=true;//show steer wheel
					// Turn rate is the joystick size times handling; the sign is removed below and
					// the direction comes from the branches that follow.
					turnspeed=joy.position.x*handling;
					//the usual steering part with wheel/joy just with turnrate*steering speed
					turnspeedgui=joy.position.x*5;
					if (turnspeed < 0){
						turnspeedgui=turnspeedgui*-1;
						turnspeed=turnspeed*-1;
					}//invert steer
					if (joy.position.x==0 && wheeltimer>Time.time) lookAt_wheel();//turn steer wheel back to normal position
					if (joy.position.x<0)//turn steerwheel left
					{
						wheel.transform.Rotate(0,-turnspeedgui,0);//steerwheel
						targetcube.transform.Translate(Vector3.right*turnspeed*Time.deltaTime);
						wheeltimer=Time.time+1;
					}
					if (joy.position.x>0)//turn steerwheel right
					{
						wheel.transform.Rotate(0,turnspeedgui,0);//steerwheel
						targetcube.transform.Translate(Vector3.left*turnspeed*Time.deltaTime);
						wheeltimer=Time.time+1;
					}
				}//enable to drive with joystick the normal int2cm value was used :)
			}	
			else//when crashed
			{
				Vector3 crashvel=rigidbody.velocity;
				crashvel.z=rigidbody.velocity.z-0.5f;
				rigidbody.velocity=crashvel;
			}
			// Brake is released when no finger is down; with touches it stays on while any finger
			// is on the brake button.
			if (Input.touchCount<1) brake=false;//if no touch
			bool braked=false, lefthit=false, righthit=false;//buttons held by a finger this frame
			foreach (Touch touch in Input.touches)//for every touch
			{
				// Any touch outside both steer buttons eases the steer wheel back to center.
				if (!left.HitTest(touch.position) && !right.HitTest(touch.position)) lookAt_wheel();
				//steer left button
				if (left.HitTest(touch.position) && left.active==true){
					Quaternion leftrot=rotobj.transform.rotation;
					leftrot.x=rotobj.transform.rotation.x-0.05f;
					rotobj.transform.rotation=leftrot;
					wheel.transform.RotateAround(Vector3.back,0.1f );//steerwheel
					targetcube.transform.Translate(Vector3.right*(handling*0.5f)*Time.deltaTime);
					SetAlpha(leftshow,0.2f);
					timerleft=Time.time+0.2f;
					lefthit=true;
				} else if (!lefthit) SetAlpha(leftshow,0.8f);
				//steer left over
				//steer right button
				if (right.HitTest(touch.position) && right.active==true){
					Quaternion rightrot=rotobj.transform.rotation;
					rightrot.x=rotobj.transform.rotation.x+0.05f;
					rotobj.transform.rotation=rightrot;
					wheel.transform.RotateAround(Vector3.forward,0.1f );//steerwheel
					targetcube.transform.Translate(Vector3.left*(handling*0.5f)*Time.deltaTime);
					SetAlpha(rightshow,0.2f);
					timerright=Time.time+0.2f;
					righthit=true;
				} else if (!righthit) SetAlpha(rightshow,0.8f);
				//steer right over
				
				//cost nos if possible
				if (nosbutton.HitTest(touch.position) && nosbutton.active==true && nos>0 && nostimer<Time.time)
				{
					SFX.audio.PlayOneShot(nossound);//nos sound
					nostimer=Time.time+5;
				}//> nos
				//gas button
				if (gasbutton.HitTest(touch.position) && gasbutton.active==true){
					// While braking, gas can still add to speed above maxspeed; acc is negative
					// then, so it slows further.
					if (speed<maxspeed || brake==true)
						if (go.timer < Time.time){
							speed+=acc;//accelerate
						}
				}
				if (brakebutton.HitTest(touch.position) && brakebutton.active==true){
					if (brake==false) SFX.audio.PlayOneShot(brakesound);
					brake=true;//brake on
					braked=true;
					Quaternion brakerot=rotobj.transform.rotation;
					brakerot.z=rotobj.transform.rotation.z-0.02f;
					rotobj.transform.rotation=brakerot;
					timerbrake=Time.time+0.2f;
				}
			}
			if (!braked) brake=false;//brake off
		} else Time.timeScale=1;
	}
	private static void SetAlpha(GUITexture tex, float alpha){//set the alpha of a gui texture
		Color c = tex.color;
		c.a = alpha;
		tex.color = c;
	}
	public void lookAt_wheel(){//turn wheel into default position
		Vector3 dir = targetwheel.position - wheel.transform.position;
		Quaternion rot = Quaternion.LookRotation (dir);
		// Eases a fraction of Time.deltaTime*5 toward the target each frame; it is not a
		// fixed-time turn.
		wheel.transform.rotation = Quaternion.Slerp (wheel.transform.rotation, rot, Time.deltaTime * 5);
	}
	public void lookAt_wheel_left(){//turn wheel left
		Vector3 dir = targetwheelleft.position - wheel.transform.position;
		Quaternion rot = Quaternion.LookRotation (dir);
		wheel.transform.rotation = Quaternion.Slerp (wheel.transform.rotation, rot, Time.deltaTime * 5);
	}
	public void lookAt_wheel_right(){//turn wheel right
		Vector3 dir = targetwheelright.position - wheel.transform.position;
		Quaternion rot = Quaternion.LookRotation (dir);
		wheel.transform.rotation = Quaternion.Slerp (wheel.transform.rotation, rot, Time.deltaTime * 5);
	}
	public void lookAt_only(){//turn player to steer target
		Vector3 dir = targetcube.position - transform.position;
		dir.y=0;
		Quaternion rot = Quaternion.LookRotation (dir);
		// Only the flat direction to targetcube is used, so the car turns but never tilts.
		transform.rotation = Quaternion.Slerp (transform.rotation, rot, Time.deltaTime * 25);
	}
}
