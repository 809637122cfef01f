// The game's jobs through the example's scene, one test a job, then the rules they rest on.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization=true)]

/// <summary>
/// Every test builds its scene through Make, because the game and the stubs keep their state in
/// static fields that would otherwise carry over from one test to the next; for the same reason the
/// assembly attribute above runs the tests one at a time.
/// </summary>
public class Jobs
{
	/// <summary>
	/// Make points Console at this writer, so it gathers every line the stubs and Scene print;
	/// xUnit makes a new Jobs for each test, so each test reads only its own output.
	/// </summary>
	StringWriter heard=new StringWriter();//sounds, vibration, animations and spawns

	/// <summary>
	/// Read once, before the first Make, so it holds the starting values of every static field of
	/// the listed types, private ones included; Make writes these back before each scene.
	/// </summary>
	static (FieldInfo f,object v)[] first=new Type[]{typeof(PlayerCar),typeof(SaveAB),typeof(autobahnControl),typeof(camstatus),typeof(go),typeof(Time),typeof(Input)}
		.SelectMany(t => t.GetFields(BindingFlags.Static|BindingFlags.Public|BindingFlags.NonPublic)).Select(f => (f,f.GetValue(null))).ToArray();//the statics as the game starts with them

	/// <summary>
	/// The reset comes before the Scene constructor because the constructor stores its settings in
	/// statics and calls Start, and go's Start counts its 3 s from Time.time, which must be back at
	/// its starting value first.
	/// </summary>
	Scene Make(params string[] settings){//statics back to their first values, then a new scene
		foreach ((FieldInfo f,object v) in first) f.SetValue(null,v);
		Console.SetOut(heard);
		return new Scene(settings);
	}

	/// <summary>
	/// 150 frames of 0.02 s are 3 s, the countdown go's Start sets, so gas and steering take effect
	/// from here on.
	/// </summary>
	Scene Race(params string[] settings){//a new scene, past the 3 s countdown
		Scene s=Make(settings);
		s.Run("wait 150");
		return s;
	}

	/// <summary>
	/// Counts output lines equal to line as a whole, so a line with anything more, such as a spawn
	/// with its position, counts 0.
	/// </summary>
	int Heard(string line) => heard.ToString().Split('\n').Count(l => l==line);

	[Fact]
	public void Drive(){
		Scene s=Make();
		s.Run("gas 100");//before the 3 s countdown
		Assert.Equal(0,PlayerCar.speed);
		Assert.Equal(0,s.car.transform.position.z);
		s.Run("wait 50");
		s.Run("gas 10");
		Assert.Equal(12.1,PlayerCar.speed,3);//1.3, then 1.3 less the 0.1 drag each frame
		Assert.True(s.car.transform.position.z>1);
		// The space added after the status makes tacho 11 match only as a whole word, not as the
		// start of 110.
		Assert.Contains("tacho 11 ",s.Run("wait 10")+" ");
		Assert.Equal(11.1,PlayerCar.speed,3);
		Assert.Equal(11f/(299f/4)+2,s.player.audio.pitch,3);//first gear
		// One frame puts a velocity set from outside back to zero.
		s.player.rigidbody.velocity=new Vector3(1,4,1);
		s.Run("wait 1");
		Assert.Equal(new Vector3(0,0,0),s.player.rigidbody.velocity);
	}

	[Fact]
	public void Brake(){
		Scene s=Race();
		s.Run("gas 20");
		s.Run("brake 3");
		Assert.Equal(13.8,PlayerCar.speed,3);//pressed in the first frame, then 5 and the drag
		Assert.True(s.player.smokeleft.emit);
		s.Run("brake 10");
		Assert.InRange(PlayerCar.speed,0,5);//never backwards
		Assert.Equal(1,Heard("sound: brakesound"));
		// Held for 13 frames the brake sound played once; two frames with no finger clear
		// PlayerCar.brake, and only a new press plays it again.
		s.Run("wait 2");
		Assert.False(PlayerCar.brake);
		s.Run("brake 1");
		Assert.Equal(2,Heard("sound: brakesound"));
		s.Run("gas 20");
		float v=PlayerCar.speed;
		s.Run("brake+gas 5");//a finger on each
		Assert.True(PlayerCar.speed<v);
		Assert.Equal(3,Heard("sound: brakesound"));
	}

	[Fact]
	public void Nos(){
		Scene s=Race();
		s.Run("nos");
		Assert.Equal(0,Heard("sound: nossound"));//no nos yet
		PlayerCar.nos=100;//as near misses fill it
		s.Run("nos");
		Assert.Equal(1,Heard("sound: nossound"));
		s.Run("gas 140");
		// The first of the 140 frames gives 2 and each of the other 139 adds 1.9, about 266.1 in
		// all, under the maxspeed of 299 checked next.
		Assert.Equal(2+139*1.9,PlayerCar.speed,2);
		Assert.Equal(299,s.player.maxspeed);
		Assert.Equal(PlayerCar.nos/260,s.player.nosbar.transform.localScale.y,4);
		s.Run("wait 120");//the 5 s are over
		float v=PlayerCar.speed;
		s.Run("wait 10");
		Assert.Equal(v-4,PlayerCar.speed,2);//sheds 0.3 above 200 with the drag
	}

	[Fact]
	public void SteerWithButtons(){
		Scene s=Race();
		s.Run("gas 50");
		s.Run("left 10");
		Assert.True(s.car.transform.position.x<0);
		Assert.True((s.car.transform.rotation*Vector3.forward).x<0);
		Assert.True(s.player.wheel.transform.rotation.z<0);
		Assert.Equal(0.2f,s.player.leftshow.color.a);
		s.Run("right 30");
		Assert.True((s.car.transform.rotation*Vector3.forward).x>0);
		Assert.Equal(0.2f,s.player.rightshow.color.a);
		s.Run("left+brake 3");//braking with another finger
		Assert.Equal(0.2f,s.player.leftshow.color.a);
	}

	[Fact]
	public void SteerWithJoystick(){
		Scene s=Race("joystick");
		s.Run("gas 50");
		s.Run("left 10");
		Assert.Equal(0,s.car.transform.position.x);
		Assert.False(s.player.left.active);
		Assert.True(s.player.wheel.active);
		s.Run("joy 1 10");
		Assert.Equal(14,s.player.targetcube.position.x,3);//1 x handling 70 x 0.02 s a frame
		Assert.True(s.car.transform.position.x>0);
		float turned=s.player.wheel.transform.rotation.y;
		s.Run("wait 10");
		// After the thumb is lifted, ten frames turn the wheel's rotation y back toward 0 by at
		// least 0.1 without crossing it.
		Assert.InRange(s.player.wheel.transform.rotation.y,0,turned-0.1f);
	}

	[Fact]
	public void Crash(){
		Scene s=Race();
		s.Run("gas 100");
		Vector3 contact=s.car.transform.position+Vector3.forward*2;
		s.Run("crash");
		Assert.Contains("spawned: ram(Clone) at "+contact,heard.ToString());
		Assert.Contains("sound: crash",heard.ToString());
		Assert.Equal(1,Heard("animation: cam_shake"));
		Assert.Equal(1,Heard("vibrate"));
		Assert.Equal(1,autobahnControl.crashes);
		Assert.Equal(90,PlayerCar.leben);
		Assert.Equal(90,PlayerCar.speed,3);//30 off above 100, and the drag
		// With timeScale 0.2 each Frame moves Time.time by only 0.004 s, so the 300 frames below
		// cover between 1.2 and 6 s of game time.
		Assert.Equal(0.2f,Time.timeScale);
		Assert.True(s.player.smokeleft.emit);
		s.Run("wait 300");
		Assert.Equal(1,Time.timeScale);
		Assert.False(s.player.smokeleft.emit);
	}

	[Fact]
	public void CrashWithPoliceOrBelow100KeepsSpeed(){
		Scene s=Race();
		s.Run("gas 100");
		s.Run("police");
		Assert.Equal(120,PlayerCar.speed,3);
		Assert.Equal(90,PlayerCar.leben);
		s.Run("brake 5");
		s.Run("wait 2");
		float v=PlayerCar.speed;
		s.Run("crash");
		Assert.Equal(v-0.1,PlayerCar.speed,3);
		Assert.Equal(80,PlayerCar.leben);
	}

	[Fact]
	public void HealthAndGameOver(){
		Scene s=Race();
		s.Run("gas 20");
		// Seven crashes of 10 each from 100 leave 30 health, drawn as a bar 30/120 wide in x.
		for (int i=0;i<7;i++) s.Run("crash");
		Assert.Equal(30f/120,s.player.lebensbar.transform.localScale.x,4);
		Assert.Equal(Color.gray.r,s.player.lebensbar.color.r);
		Assert.False(s.player.enginesmoke.emit);
		s.Run("crash");
		Assert.Equal(Color.red.r,s.player.lebensbar.color.r);//under 30
		Assert.True(s.player.enginesmoke.emit);
		s.Run("crash");
		Assert.Equal(0,camstatus.status);//10 health left
		Assert.EndsWith("game over",s.Run("crash"));
		Assert.Equal(1,camstatus.status);
		Assert.True(PlayerCar.dead);
		Assert.True(s.player.explosion.active);
		Assert.Equal(1,Heard("sound: expsound"));
		float v=PlayerCar.speed, z=s.car.transform.position.z;
		s.Run("gas 10");
		Assert.Equal(v,PlayerCar.speed);
		Assert.Equal(z,s.car.transform.position.z);
		Assert.Equal(1,Time.timeScale);
	}

	[Fact]
	public void NearMisses(){
		Scene s=Race();
		s.Run("gas 110");//132
		Assert.Contains("neartxt1 Farmiss +10",s.Run("far"));
		// 10 x 1.25 is 12.5 and scores 12, as 52.5 scores 52 below, so the half is dropped.
		Assert.Equal(12,autobahnControl.score);//10 x 1.25
		s.Run("near");
		Assert.Equal(12+30,autobahnControl.score);//20 x 1.5
		Assert.Contains("neartxt3 Closemiss +60",s.Run("close"));
		Assert.Equal(42+52,autobahnControl.score);//30 x 1.75
		Assert.Equal(1.75,PlayerCar.multi);
		Assert.Equal(1.5,PlayerCar.nos,3);
		Assert.False(s.player.neartxt1.active || s.player.neartxt2.active);
		Assert.True(s.player.multigui.active);
		Assert.Equal(1,Heard("sound: combosound"));//then kept 0.5 s apart
		Assert.Equal(0.25f,s.player.SFX2.pitch);
		s.Run("brake 2");
		s.Run("wait 1");
		s.Run("far");//at 130 or below
		Assert.Equal(94,autobahnControl.score);
	}

	[Fact]
	public void ComboBonusWindowAndReset(){
		Scene s=Race();
		s.Run("gas 110");
		s.Run("far");
		s.Run("gas 25");
		s.Run("far");//0.5 s after: no bonus
		Assert.Equal(12+15,autobahnControl.score);
		s.Run("gas 60");
		s.Run("far");//1.2 s after: 50 x 1.75, then 10 x 2
		Assert.Equal(27+87+20,autobahnControl.score);
		Assert.True(s.player.combomiss.active);
		s.Run("gas 130");//2.6 s without a miss
		Assert.Equal(1,PlayerCar.multi);
		Assert.False(s.player.multigui.active);
		s.Run("far");//over 2 s after: no bonus
		Assert.Equal(134+12,autobahnControl.score);
	}

	[Fact]
	public void TimeMode(){
		Scene s=Make("time");
		Assert.Contains("timertxt 63",s.Run("wait 50"));
		// 50 and 3140 frames make about 63.8 s with the game still on; 20 more make about 64.2 s,
		// by when time is up.
		s.Run("wait 3140");
		Assert.Equal(0,camstatus.status);
		Assert.False(s.player.timeisup.active);
		Assert.EndsWith("game over",s.Run("wait 20"));
		Assert.True(s.player.timeisup.active);
	}

	[Fact]
	public void SoundAndVibrationOff(){
		Scene s=Race("nosound","novibration");
		Assert.False(s.player.audio.enabled);
		// With vibration off a crash still counts; it only prints no vibrate line.
		s.Run("crash");
		Assert.Equal(0,Heard("vibrate"));
		Assert.Equal(1,autobahnControl.crashes);
	}
}
