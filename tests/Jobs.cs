// The jobs of ../shared/jobs.md, through the example's scene: one test a job.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization=true)]

public class Jobs
{
	StringWriter heard=new StringWriter();//sounds, vibration, animations and spawns

	static (FieldInfo f,object v)[] first=new Type[]{typeof(PlayerCar),typeof(SaveAB),typeof(autobahnControl),typeof(camstatus),typeof(go),typeof(Time),typeof(Input)}
		.SelectMany(t => t.GetFields(BindingFlags.Static|BindingFlags.Public|BindingFlags.NonPublic)).Select(f => (f,f.GetValue(null))).ToArray();//the statics as the first commit gives them

	Scene Make(params string[] settings){//statics back to their first values, then a new scene
		foreach ((FieldInfo f,object v) in first) f.SetValue(null,v);
		Console.SetOut(heard);
		return new Scene(settings);
	}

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
		Assert.Contains("tacho 11 ",s.Run("wait 10")+" ");
		Assert.Equal(11.1,PlayerCar.speed,3);
		Assert.Equal(11f/(299f/4)+2,s.player.audio.pitch,3);//first gear
		s.player.rigidbody.velocity=new Vector3(1,4,1);
		s.Run("wait 1");
		Assert.Equal(new Vector3(0,0,0),s.player.rigidbody.velocity);
	}
}
