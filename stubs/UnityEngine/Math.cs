// Stand-in for the Unity engine (UnityEngine): its math, random numbers, frame time and log, with
// only the members that src/ calls, computing for real. No engine or renderer is here.

namespace UnityEngine{
public struct Vector2{
	public float x;
	public float y;

	public Vector2(float x,float y){
		this.x=x;
		this.y=y;
	}

	public float sqrMagnitude{
		get{ return x*x+y*y; }
	}

	/// <summary>
	/// Makes the vector unit length; a vector too short to have a direction becomes zero.
	/// </summary>
	public void Normalize(){
		float length=(float)System.Math.Sqrt(sqrMagnitude);
		if(length>1e-5f){
			x/=length;
			y/=length;
		}else{
			x=y=0;
		}
	}
}

public struct Vector3{
	public static readonly Vector3 zero=new Vector3(0,0,0);
	public float x;
	public float y;
	public float z;

	public Vector3(float x,float y,float z){
		this.x=x;
		this.y=y;
		this.z=z;
	}

	public float magnitude{
		get{ return (float)System.Math.Sqrt(x*x+y*y+z*z); }
	}

	/// <summary>
	/// Makes the vector unit length; a vector too short to have a direction becomes zero.
	/// </summary>
	public void Normalize(){
		float length=magnitude;
		this=length>1e-5f?this/length:zero;
	}

	public static Vector3 Cross(Vector3 a,Vector3 b){
		return new Vector3(a.y*b.z-a.z*b.y,a.z*b.x-a.x*b.z,a.x*b.y-a.y*b.x);
	}

	public static Vector3 operator+(Vector3 a,Vector3 b){
		return new Vector3(a.x+b.x,a.y+b.y,a.z+b.z);
	}

	public static Vector3 operator-(Vector3 a,Vector3 b){
		return new Vector3(a.x-b.x,a.y-b.y,a.z-b.z);
	}

	public static Vector3 operator*(Vector3 a,float d){
		return new Vector3(a.x*d,a.y*d,a.z*d);
	}

	public static Vector3 operator/(Vector3 a,float d){
		return new Vector3(a.x/d,a.y/d,a.z/d);
	}
}

/// <summary>
/// A rotation kept as its Euler angles in degrees, each wrapped into 0..360 as the engine reports
/// them. The default value is no rotation.
/// </summary>
public struct Quaternion{
	private Vector3 myEuler;

	public Vector3 eulerAngles{
		get{ return myEuler; }
	}

	public static Quaternion Euler(Vector3 euler){
		Quaternion q=new Quaternion();
		q.myEuler=new Vector3(Wrap(euler.x),Wrap(euler.y),Wrap(euler.z));
		return q;
	}

	private static float Wrap(float degrees){
		return (degrees%360+360)%360;
	}
}

public static class Mathf{
	public const float PI=(float)System.Math.PI;
	public const float Rad2Deg=180f/PI;

	public static float Atan2(float y,float x){
		return (float)System.Math.Atan2(y,x);
	}

	public static float Cos(float f){
		return (float)System.Math.Cos(f);
	}

	public static float Sin(float f){
		return (float)System.Math.Sin(f);
	}

	public static float Max(params float[] values){
		float max=values[0];
		for(int i=1;i<values.Length;i++){
			max=System.Math.Max(max,values[i]);
		}
		return max;
	}

	/// <summary>
	/// Interpolates between two angles in degrees the short way round 360, t clamped to 0..1.
	/// </summary>
	public static float LerpAngle(float a,float b,float t){
		float delta=((b-a)%360+360)%360;
		if(delta>180){
			delta-=360;
		}
		return a+delta*System.Math.Clamp(t,0f,1f);
	}
}

public static class Random{
	public static float value{
		get{ return (float)System.Random.Shared.NextDouble(); }
	}

	public static float Range(float min,float max){
		return min+(max-min)*value;
	}
}

/// <summary>
/// The frame time; the caller sets it in the engine's place.
/// </summary>
public static class Time{
	public static float deltaTime;
}

public static class Debug{
	public static void Log(object message){
		System.Console.WriteLine(message);
	}

	/// <summary>
	/// There is no renderer, so nothing is drawn.
	/// </summary>
	public static void DrawLine(Vector3 start,Vector3 end){
	}
}
}
