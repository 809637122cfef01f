// Stand-in for the Unity engine, which is a host program and not rebuilt: only the members that
// src/ calls and the example needs, with real vector and rotation maths. Sounds, vibration and
// animations are written to the console, one line each.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y){ this.x=x; this.y=y; }
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z){ this.x=x; this.y=y; this.z=z; }
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 back => new Vector3(0, 0, -1);
		public static Vector3 left => new Vector3(-1, 0, 0);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x+b.x, a.y+b.y, a.z+b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x-b.x, a.y-b.y, a.z-b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x*d, a.y*d, a.z*d);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w){ this.x=x; this.y=y; this.z=z; this.w=w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w*b.x+a.x*b.w+a.y*b.z-a.z*b.y, a.w*b.y-a.x*b.z+a.y*b.w+a.z*b.x,
			a.w*b.z+a.x*b.y-a.y*b.x+a.z*b.w, a.w*b.w-a.x*b.x-a.y*b.y-a.z*b.z);
		public static Vector3 operator *(Quaternion q, Vector3 v){//rotates v
			Quaternion r=q*new Quaternion(v.x, v.y, v.z, 0)*new Quaternion(-q.x, -q.y, -q.z, q.w);
			return new Vector3(r.x, r.y, r.z);
		}
		public static Quaternion AngleAxis(float angle, Vector3 axis){//degrees
			double l=Math.Sqrt(axis.x*axis.x+axis.y*axis.y+axis.z*axis.z), h=angle*Math.PI/360;
			if (l==0) return identity;
			float s=(float)(Math.Sin(h)/l);
			return new Quaternion(axis.x*s, axis.y*s, axis.z*s, (float)Math.Cos(h));
		}
		public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up)*AngleAxis(x, Vector3.right)*AngleAxis(z, Vector3.forward);
		public static Quaternion FromToRotation(Vector3 from, Vector3 to){
			Vector3 c=new Vector3(from.y*to.z-from.z*to.y, from.z*to.x-from.x*to.z, from.x*to.y-from.y*to.x);
			double d=from.x*to.x+from.y*to.y+from.z*to.z, l=Math.Sqrt((from.x*from.x+from.y*from.y+from.z*from.z)*(to.x*to.x+to.y*to.y+to.z*to.z));
			if (c.x==0 && c.y==0 && c.z==0) return d<0 ? AngleAxis(180, Math.Abs(from.x)<0.9f ? Vector3.right : Vector3.up) : identity;
			return AngleAxis((float)(Math.Acos(Math.Clamp(d/l, -1, 1))*180/Math.PI), c);
		}
		public static Quaternion LookRotation(Vector3 forward){//up is Vector3.up
			if (forward.x==0 && forward.y==0 && forward.z==0) return identity;
			double yaw=Math.Atan2(forward.x, forward.z), pitch=-Math.Atan2(forward.y, Math.Sqrt(forward.x*forward.x+forward.z*forward.z));
			return Euler((float)(pitch*180/Math.PI), (float)(yaw*180/Math.PI), 0);
		}
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t){
			t=Math.Clamp(t, 0, 1);
			double d=a.x*b.x+a.y*b.y+a.z*b.z+a.w*b.w, s=1;
			if (d<0){ d=-d; s=-1; }
			double wa=1-t, wb=t;
			if (d<0.9995){ double th=Math.Acos(d); wa=Math.Sin((1-t)*th)/Math.Sin(th); wb=Math.Sin(t*th)/Math.Sin(th); }
			wb*=s;
			Quaternion q=new Quaternion((float)(wa*a.x+wb*b.x), (float)(wa*a.y+wb*b.y), (float)(wa*a.z+wb*b.z), (float)(wa*a.w+wb*b.w));
			float n=(float)Math.Sqrt(q.x*q.x+q.y*q.y+q.z*q.z+q.w*q.w);
			return new Quaternion(q.x/n, q.y/n, q.z/n, q.w/n);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a){ this.r=r; this.g=g; this.b=b; this.a=a; }
		public static Color red => new Color(1, 0, 0, 1);
		public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1);
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height){ this.x=x; this.y=y; this.width=width; this.height=height; }
		public bool Contains(Vector3 p) => p.x>=x && p.x<x+width && p.y>=y && p.y<y+height;
	}

	public class Object
	{
		public string name;
		/// <summary>
		/// A bare GameObject named as the original plus (Clone) is made here, with none of the
		/// original's components, and a component original gets back the clone's Transform whatever
		/// its own type; Unity copies the whole object and returns the copy typed as the original.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation){
			GameObject c=new GameObject(original.name+"(Clone)");
			c.transform.position=position;
			c.transform.rotation=rotation;
			Console.WriteLine("spawned: "+c.name+" at "+position);
			return original is Component ? c.transform : c;
		}
	}

	public class GameObject : Object
	{
		public string tag="Untagged";
		public bool active=true;
		public Transform transform;
		List<Component> components=new List<Component>();
		public GameObject(string name){ this.name=name; transform=AddComponent<Transform>(); }
		public Animation animation => GetComponent<Animation>();
		public Component AddComponent(Type type){
			Component c=(Component)Activator.CreateInstance(type);
			c.name=name;
			c.gameObject=this;
			components.Add(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public AudioSource audio => gameObject.GetComponent<AudioSource>();
		public Rigidbody rigidbody => gameObject.GetComponent<Rigidbody>();
		public bool active { get => gameObject.active; set => gameObject.active=value; }
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation=Quaternion.identity;
		public Vector3 localScale=new Vector3(1, 1, 1);
		public void Translate(Vector3 translation){ position=position+rotation*translation; }//in its own space
		public void Rotate(float x, float y, float z){ rotation=rotation*Quaternion.Euler(x, y, z); }//degrees, own space
		public void RotateAround(Vector3 axis, float angle){ rotation=Quaternion.AngleAxis(angle*180/(float)Math.PI, axis)*rotation; }//radians, world axis
	}

	public class Behaviour : Component { public bool enabled=true; }
	public class MonoBehaviour : Behaviour {}
	public class AudioClip : Object {}

	public class AudioSource : Behaviour
	{
		public float pitch=1;
		public void PlayOneShot(AudioClip clip){ Console.WriteLine("sound: "+clip.name); }
	}

	public enum PlayMode { StopAll }

	public class Animation : Behaviour
	{
		public void Play(string animation, PlayMode mode){ Console.WriteLine("animation: "+animation); }
	}

	public class ParticleEmitter : Component { public bool emit; }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
	}

	/// <summary>
	/// HitTest is always false in this stub for GUIText and any element but GUITexture, while Unity
	/// tests each element's screen rectangle.
	/// </summary>
	public class GUIElement : Behaviour { public virtual bool HitTest(Vector3 screenPosition) => false; }
	public class GUIText : GUIElement { public string text=""; }

	public class GUITexture : GUIElement
	{
		public Color color=new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;//screen area
		/// <summary>
		/// Only pixelInset counts here; Unity also places the rectangle by the element's transform
		/// position and scale.
		/// </summary>
		public override bool HitTest(Vector3 screenPosition) => pixelInset.Contains(screenPosition);
	}

	public struct ContactPoint { public Vector3 point, normal; }

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public struct Touch { public Vector2 position; }

	public static class Input
	{
		public static Touch[] touches=new Touch[0];
		public static int touchCount => touches.Length;
	}

	public static class Time
	{
		/// <summary>
		/// Plain fields that nothing in this stub advances, so the caller must step time and
		/// deltaTime itself; in Unity these two are read-only and the engine sets them each frame.
		/// </summary>
		public static float time, deltaTime, timeScale=1, fixedDeltaTime=0.02f;
	}

	public static class Random
	{
		static System.Random r=new System.Random();
		public static float value => (float)r.NextDouble();
	}

	public static class Handheld
	{
		public static void Vibrate(){ Console.WriteLine("vibrate"); }
	}
}
