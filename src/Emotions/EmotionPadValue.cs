/*
 * Defines a fixed set of named emotions, each a point in pleasure, arousal and dominance space,
 * which EmotionAgent picks during appraisal and compares by reference.
 */
namespace Emotions{
public class EmotionPadValue{
	public static readonly EmotionPadValue Admiration=new EmotionPadValue( 0.5, 0.3,-0.2, "Admiration"  );
	public static readonly EmotionPadValue Anger     =new EmotionPadValue(-0.51,0.59, 0.25,"Anger"      );
	public static readonly EmotionPadValue Distress  =new EmotionPadValue(-0.4,-0.2, -0.5, "Distress"   );
	public static readonly EmotionPadValue Gloating  =new EmotionPadValue( 0.3,-0.3, -0.1, "Gloating"   );
	public static readonly EmotionPadValue Gratification=new EmotionPadValue(0.6,0.5, 0.4, "Gratification");
	public static readonly EmotionPadValue Gratitude =new EmotionPadValue( 0.4,0.2, -0.3,  "Gratitude"  );
	public static readonly EmotionPadValue HappyFor  =new EmotionPadValue( 0.4,0.2,  0.2, "HappyFor"    );
	public static readonly EmotionPadValue Hate      =new EmotionPadValue(-0.6,0.6,  0.3, "Hate"        );
	public static readonly EmotionPadValue Joy       =new EmotionPadValue( 0.4,0.2,  0.1, "Joy"         );
	public static readonly EmotionPadValue Love      =new EmotionPadValue( 0.3,0.1,  0.2, "Love"        );
	public static readonly EmotionPadValue Pity      =new EmotionPadValue(-0.4,-0.2, -0.5,"Pity"        );
	public static readonly EmotionPadValue Pride     =new EmotionPadValue( 0.4,0.3,  0.3, "Pride"       );
	public static readonly EmotionPadValue Remorse   =new EmotionPadValue(-0.3,0.1, -0.6, "Remorse"     );
	public static readonly EmotionPadValue Reproach  =new EmotionPadValue(-0.3,-0.1, 0.4, "Reproach"    );
	public static readonly EmotionPadValue Resentment=new EmotionPadValue(-0.2,-0.3,-0.2, "Resentment"  );
	public static readonly EmotionPadValue Shame     =new EmotionPadValue(-0.3,0.1, -0.6, "Shame"       );
	private readonly PadVector myPadVector;
	private readonly string myName;
	/// <summary>
	/// The constructor is private, so the static presets are the only instances and == between them
	/// is a reference check.
	/// </summary>
	private EmotionPadValue(double p,double a,double d,string name){
		myPadVector=new PadVector(p,a,d);
		myName=name;
	}
	/// <summary>
	/// Without an argument, a fresh copy is returned; callers scale that copy in place, so the
	/// preset itself does not change. With an argument, the preset's values are copied into it and
	/// that same object is returned.
	/// </summary>
	public PadVector ToPadVector(PadVector outVector=null){
		if(outVector==null){
			outVector=new PadVector(myPadVector.GetPleasure(),myPadVector.GetArousal(),myPadVector.GetDominance());
		}else{
			outVector.CopyFrom(myPadVector);
		}
		return outVector;
	}
	/// <summary>
	/// Returns the preset's name, which EmotionAgent writes to the log.
	/// </summary>
	public override string ToString(){
		return myName;
	}
}
}
