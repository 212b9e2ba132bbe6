/*
 * Holds two separate tools. EmotionCategory gives each named emotion a five-value Personality
 * influence and a sequential ID, and scores a personality against that influence. MoodClassifier
 * sorts a PAD vector into one of nine mood types by the signs of its components; EmotionAgent uses
 * it to label the mood it logs.
 */
using ni.utils.math;
using UnityEngine;
using Agents;
using ni.ai.emotions;

namespace Emotions{
/// <summary>
/// CRISP EMOTION
/// </summary>
public class EmotionCategory{
	/// <summary>
	/// Must stay above the category fields. Static initializers run in text order, so the 25
	/// categories take IDs 0 to 24 and GetNextId returns 25; placed after them, its "=0" would
	/// reset the counter.
	/// </summary>
	private static int next_id=0;


	public static EmotionCategory Undefined=new EmotionCategory(new Personality(0,0,0,0,0));
	public static EmotionCategory Joy=new EmotionCategory(new Personality(1,0,1,0,0));
	public static EmotionCategory Distress=new EmotionCategory(new Personality(1,0,0,0,1));
	public static EmotionCategory HappyFor=new EmotionCategory(new Personality(1,0,1,1,0));
	public static EmotionCategory Gloating=new EmotionCategory(new Personality(1,1,0,-1,1));
	public static EmotionCategory Resentment=new EmotionCategory(new Personality(1,1,0,-1,1));
	public static EmotionCategory Pity=new EmotionCategory(new Personality(1,0,0,1,1));
	public static EmotionCategory Hope=new EmotionCategory(new Personality(0,0,1,0,0));
	public static EmotionCategory Fear=new EmotionCategory(new Personality(-1,0,0,0,1));
	public static EmotionCategory Satisfaction=new EmotionCategory(new Personality(1,0,1,0,0));
	public static EmotionCategory Relief=new EmotionCategory(new Personality(0,0,1,0,0));
	public static EmotionCategory FearsConfirmed=new EmotionCategory(new Personality(-1,0,0,0,1));
	public static EmotionCategory Disappointment=new EmotionCategory(new Personality(-1,0,0,0,1));
	public static EmotionCategory Pride=new EmotionCategory(new Personality(1,0,1,0,0));
	public static EmotionCategory Admiration=new EmotionCategory(new Personality(1,0,1,1,0));
	public static EmotionCategory Shame=new EmotionCategory(new Personality(-1,0,0,0,1));
	public static EmotionCategory Reproach=new EmotionCategory(new Personality(0,0,0,-1,1));
	public static EmotionCategory Liking=new EmotionCategory(new Personality(1,0,1,1,0));
	public static EmotionCategory Disliking=new EmotionCategory(new Personality(0,0,0,-1,1));
	public static EmotionCategory Gratitude=new EmotionCategory(new Personality(1,0,1,0,0));
	public static EmotionCategory Anger=new EmotionCategory(new Personality(0,0,0,-1,1));
	public static EmotionCategory Gratification=new EmotionCategory(new Personality(1,0,1,0,0));
	public static EmotionCategory Remorse=new EmotionCategory(new Personality(1,0,0,0,1));
	public static EmotionCategory Love=new EmotionCategory(new Personality(1,0,1,1,0));
	public static EmotionCategory Hate=new EmotionCategory(new Personality(1,0,0,-1,1));

	private Personality myInfluence;
	public int ID;

	private EmotionCategory(Personality p){
		myInfluence=p;
		ID=next_id;
		next_id++;
	}

	public static int GetNextId(){
		return next_id;
	}

	public Personality GetInfluence(){
		return myInfluence;
	}

	/// <summary>
	/// Dot product of the five trait getters of p with those of the influence; a higher value means
	/// a closer match.
	/// </summary>
	public double InfluenceSimilarity(Personality p){
		return p.GetOpenness()*myInfluence.GetOpenness()+p.GetConscientiousness()*myInfluence.GetConscientiousness()+p.GetExtroversion()*myInfluence.GetExtroversion()+p.GetAgreeableness()*myInfluence.GetAgreeableness()+p.GetNeuroticism()*myInfluence.GetNeuroticism();
	}
}

/// <summary>
/// INTERPRET EMOTION
/// </summary>
public static class MoodClassifier{
	/// <summary>
	/// Slot 0 is used only for the all-zero vector; slots 1 to 8 follow the sign code computed in
	/// Classify.
	/// </summary>
	private static MoodTypeEnum[] MOOD_TYPES=new MoodTypeEnum[]{MoodTypeEnum.Neutral,MoodTypeEnum.Exuberant,
	                                       MoodTypeEnum.Dependent,
	                                       MoodTypeEnum.Relaxed,MoodTypeEnum.Docile,MoodTypeEnum.Hostile,
	                                       MoodTypeEnum.Anxious,MoodTypeEnum.Disdainful,MoodTypeEnum.Bored};

	public static MoodTypeEnum Classify(PadVector p){
		double x=p.GetPleasure();
		double y=p.GetArousal();
		double z=p.GetDominance();
		// All three components must be exactly zero; any nonzero component selects an octant
		// instead.
		if(x==0&&y==0&&z==0){
			return MOOD_TYPES[0];
		}
		//1 solo si z es negativo, 2 solo si y es negativo, 4 solo si x es negativo
		int moodIndex=0;
		// Zero counts as non-negative. Example: (-0.5, 0.3, -0.2) gives 4+1=5, which maps to slot
		// 6, Anxious. All positive gives slot 1, Exuberant, and all negative gives slot 8, Bored.
		moodIndex=x<0?4:moodIndex;
		moodIndex=y<0?moodIndex+2:moodIndex;
		moodIndex=z<0?moodIndex+1:moodIndex;
		return MOOD_TYPES[moodIndex+1];
	}
}
}
