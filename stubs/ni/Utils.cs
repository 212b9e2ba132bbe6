// Stand-in for the maker's framework (ni.utils.math, ni.utils.debug, ni.ai.*), written from its
// callers in src/.
namespace ni.utils.math{
public class Vec3{
	private double myX;
	private double myY;
	private double myZ;

	public void set(double x,double y,double z){
		myX=x;
		myY=y;
		myZ=z;
	}

	public double getX(){
		return myX;
	}

	public double getY(){
		return myY;
	}

	public double getZ(){
		return myZ;
	}
}

public static class VectorMath{
	public static double distanceSqr(Vec3 a,Vec3 b){
		double x=a.getX()-b.getX();
		double y=a.getY()-b.getY();
		double z=a.getZ()-b.getZ();
		return x*x+y*y+z*z;
	}
}

public static class NIMathUtils{
	private const float EPSILON=1e-5f;

	/// <summary>
	/// A random value in -1..1, more likely near 0: the difference of two uniform draws.
	/// </summary>
	public static float randomBinomial(){
		return (float)(System.Random.Shared.NextDouble()-System.Random.Shared.NextDouble());
	}

	public static bool zero(float value){
		return System.Math.Abs(value)<EPSILON;
	}

	public static bool equal(float a,float b){
		return zero(a-b);
	}
}
}

namespace ni.utils.debug{
public static class Guard{
	public static void NullArgument(object value,string name){
		if(value==null){
			throw new System.ArgumentNullException(name);
		}
	}
}
}

namespace ni.ai.b3{
public enum NodeResult{
	Success,
	Failure,
	Running
}
}

namespace ni.ai.emotions{
public enum MoodTypeEnum{
	Neutral,
	Exuberant,
	Dependent,
	Relaxed,
	Docile,
	Hostile,
	Anxious,
	Disdainful,
	Bored
}
}
