/*
 * Wraps a Vec3 as pleasure, arousal and dominance, and offers in-place scaling, a tanh-based
 * magnitude and a tangent-space blend used to accumulate emotions.
 */
using ni.utils;
using ni.utils.math;

namespace Emotions{
public class PadVector{

	private const double _2_DIV_PI=2.0/System.Math.PI;

	private readonly Vec3 myData=new Vec3();

	public PadVector(double pleasure=0.0,double arousal=0.0,double dominance=0.0){
		myData.set(pleasure,arousal,dominance);
	}
	public PadVector(PadVector p){
		CopyFrom(p);
	}

	#region GETTER/SETTER

	public void Set(double pleasure=0.0,double arousal=0.0,double dominance=0.0){
		myData.set(pleasure,arousal,dominance);
	}

	public void CopyFrom(PadVector p){
		myData.set(p.GetPleasure(),p.GetArousal(),p.GetDominance());
	}

	public double GetPleasure(){
		return myData.getX();
	}

	public double GetArousal(){
		return myData.getY();
	}

	public double GetDominance(){
		return myData.getZ();
	}

	public Vec3 GetData(){
		return myData;
	}

	public double DistanceSquared(PadVector p){
		return VectorMath.distanceSqr(myData,p.myData);
	}

	#endregion

	/// <summary>
	/// With no outVector, it scales this vector itself and returns it. Example: (0.4, 0.3, 0.3)
	/// scaled by 0.5 becomes (0.2, 0.15, 0.15).
	/// </summary>
	public PadVector Scale(double factor,PadVector outVector=null){
		if(outVector==null){
			outVector=this;
		}
		double x=outVector.GetPleasure()*factor;
		double y=outVector.GetArousal()*factor;
		double z=outVector.GetDominance()*factor;
		outVector.myData.set(x,y,z);
		return outVector;
	}

	/// <summary>
	/// Each component passes through tanh(v·π/2)², so the result lies between 0 and √3.
	/// </summary>
	public double Magnitude() {
		return EmotionMath.TanhNorm(GetPleasure(),GetArousal(),GetDominance());
	}

	/// <summary>
	/// Each component is mapped to tan(v·π/2), the two are added, and atan maps the sum back, so
	/// inputs inside (-1, 1) stay inside it and a zero partner leaves a value unchanged. Example:
	/// 0.5 and 0.5 give about 0.705. All three values are computed before writing, so outVector may
	/// be this or p.
	/// </summary>
	public PadVector Blend(PadVector p,PadVector outVector){
		double x=_2_DIV_PI*System.Math.Atan(System.Math.Tan(GetPleasure()*System.Math.PI/2)+System.Math.Tan(p.GetPleasure()*System.Math.PI/2));
		double y=_2_DIV_PI*System.Math.Atan(System.Math.Tan(GetArousal()*System.Math.PI/2)+System.Math.Tan(p.GetArousal()*System.Math.PI/2));
		double z=_2_DIV_PI*System.Math.Atan(System.Math.Tan(GetDominance()*System.Math.PI/2)+System.Math.Tan(p.GetDominance()*System.Math.PI/2));
		if(outVector==null){
			outVector=new PadVector(x,y,z);
		}else{
			outVector.myData.set(x,y,z);
		}
		return outVector;
	}

	public override string ToString()
	{
		return "PAD["+"pleasure="+GetPleasure()+", arousal="+GetArousal()+", dominance="+GetDominance()+"]";
	}
}
}
