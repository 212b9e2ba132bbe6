/*
 * Models one character's emotional appraisal. It stores identity tags, a personality, per-action
 * praiseworthiness, per-consequence desirability and relationships, and saves or loads them as
 * JSON through JsonSerializer. Events handed to QueueEvent wait until update. update passes each
 * one to ProcessEvent, which builds an action emotion, consequence emotions and compounds of the
 * two, blends them into one PAD vector over the personality baseline, and writes the result and
 * its mood class to the Unity log rather than storing it.
 */
using ni.serialization;
using ni.utils.str;
using Emotions;
using System.Collections.Generic;
using UnityEngine;

namespace Agents{

public class EmotionAgent:ISerializable{

	#region PROPIEDADES & VARIABLES
	private Str myId=Str.Empty;
	/// <summary>
	/// Race and faction also serve as relationship keys: GetLikingFor falls back to them when no
	/// relationship is stored under the other agent's id.
	/// </summary>
	private Str myRace;
	private Str myFaction;
	//Personalidad de cada personaje
	private readonly Personality myPersonality=new Personality();
	/// <summary>
	/// Condiciones de emociones que son producidas por verbos
	/// </summary>
	private readonly ValueTable<Str,float> myActionsDictionary=new ValueTable<Str,float>();
	/// <summary>
	/// Keyed by consequence tag. The sign of the desirability picks Joy or Distress for the agent's
	/// own consequences, and HappyFor, Pity, Resentment or Gloating for another agent's.
	/// </summary>
	private readonly ValueTable<Str,float> myConsequencesDictionary=new ValueTable<Str,float>();

	/// <summary>
	/// Relación de cada personaje con sus relaciones (otros que conoce)
	/// </summary>
	private readonly ValueTable<Str,Relationship> mySocialRelations=new ValueTable<Str,Relationship>();

	private readonly List<EmotionEvent> myIncomeEvents=new List<EmotionEvent>();
	#endregion

	#region SERIALIZACIÓN

	/// Se guarda como si fuera un JSON
	public void serialize(JsonSerializer p_serializer){
		// Writes the scalars first, then three arrays of objects, each with a "tag" key plus
		// either a float or the relationship's own fields; unSerialize reads back the same keys.
		p_serializer.add("id",myId);	
		p_serializer.add("race",myRace);
		p_serializer.add("faction",myFaction);
		myPersonality.serialize(p_serializer.addObject("personality"));

		JsonSerializer.Array verbs=p_serializer.addArray("actions");
		foreach(KeyValuePair<Str,float> action in myActionsDictionary){
			JsonSerializer verb=verbs.addItem();
			verb.add("tag",action.Key);
			verb.add("praiseworthiness",action.Value);
		}
		JsonSerializer.Array sRelations=p_serializer.addArray("relations");
		foreach(KeyValuePair<Str,Relationship> relation in mySocialRelations){
			JsonSerializer item=sRelations.addItem();
			item.add("tag",relation.Key);
			relation.Value.serialize(item);
		}
		JsonSerializer.Array ces=p_serializer.addArray("consequences");
		foreach(KeyValuePair<Str,float> ce in myConsequencesDictionary){
			JsonSerializer consequence=ces.addItem();
			consequence.add("tag",ce.Key);
			consequence.add("desirability",ce.Value);
		}
	}
	/// Se carga desde un JSON
	public void unSerialize(JsonSerializer p_serializer){
		// Missing arrays are skipped and missing float fields fall back to 0. Entries are added to
		// the tables already held, which are not cleared first; Deserialize starts from a fresh
		// agent.
		myId=p_serializer.getStr("id");
		myRace=p_serializer.getStr("race");
		myFaction=p_serializer.getStr("faction");
		myPersonality.unSerialize(p_serializer.getObject("personality"));

		JsonSerializer.Array verbs=p_serializer.getArray("actions");
		if(verbs!=null){
			for(int i=0;i<verbs.size();i++){
				JsonSerializer verb=verbs.getItem(i);
				myActionsDictionary.Add(verb.getStr("tag"),verb.getFloat("praiseworthiness",0f));
			}
		}
		JsonSerializer.Array sRelations=p_serializer.getArray("relations");
		if(sRelations!=null){
			for(int i=0;i<sRelations.size();i++){
				JsonSerializer item=sRelations.getItem(i);
				Relationship relation=new Relationship();
				relation.unSerialize(item);
				mySocialRelations.Add(item.getStr("tag"),relation);
			}
		}
		JsonSerializer.Array ces=p_serializer.getArray("consequences");
		if(ces!=null){
			for(int i=0;i<ces.size();i++){
				JsonSerializer consequence=ces.getItem(i);
				myConsequencesDictionary.Add(consequence.getStr("tag"),consequence.getFloat("desirability",0f));
			}
		}
	}

	public static EmotionAgent Deserialize(JsonSerializer p_serializer){
		EmotionAgent agent=new EmotionAgent();
		agent.unSerialize(p_serializer);
		return agent;
	}

	#endregion

	#region GETTER/SETTER

	public Str GetId(){
		return myId;
	}

	public Str GetRace(){
		return myRace;
	}

	public void SetRace(Str p){
		myRace=p;
	}

	public Str GetFaction(){
		return myFaction;
	}

	public void SetFaction(Str p){
		myFaction=p;
	}

	public Personality GetPersonality(){
		return myPersonality;
	}

	#endregion

	public void QueueEvent(EmotionEvent p){
		myIncomeEvents.Add(p);
	}

	#region PRIVATE METHODS

	/// <summary>
	/// Looks up the relationship from the most to the least specific key: the other agent's id,
	/// then its faction, then its race.
	/// </summary>
	private double GetLikingFor(EmotionAgent other){
		Relationship relation=mySocialRelations.Get(other.myId);
		if(relation==null){
			relation=mySocialRelations.Get(other.myFaction);
		}
		if(relation==null){
			relation=mySocialRelations.Get(other.myRace);
		}
		return relation.GetLiking();
	}

	private PadVector ActionEmotion(EmotionEvent emotionEvent,double praiseworthiness,out EmotionPadValue emotion){
		// When this agent performed the action, it feels Pride or Shame scaled only by
		// praiseworthiness, and liking plays no part. A praiseworthiness of exactly 0 picks Shame
		// but scales it to a zero vector.
		if(emotionEvent.GetSource()==this){
			if(praiseworthiness>0){
				emotion=EmotionPadValue.Pride;
			}else{
				emotion=EmotionPadValue.Shame;
			}
			// ToPadVector returns a new vector, so Scale, which works in place, leaves the shared
			// static preset untouched.
			return emotion.ToPadVector().Scale(praiseworthiness);
		}
		double liking=GetLikingFor(emotionEvent.GetSource());
		if(praiseworthiness>0){
			emotion=EmotionPadValue.Admiration;
		}else{
			emotion=EmotionPadValue.Reproach;
		}
		return emotion.ToPadVector().Scale(praiseworthiness).Scale(liking);
	}

	/// <summary>
	/// Only four action/consequence pairs have a compound emotion. Any other pair yields a zero
	/// vector, which leaves the result unchanged when blended.
	/// </summary>
	private PadVector CompoundEmotion(EmotionPadValue actionEmotion,EmotionPadValue consequenceEmotion){
		if(actionEmotion==EmotionPadValue.Pride&&consequenceEmotion==EmotionPadValue.Joy){
			return EmotionPadValue.Gratification.ToPadVector();
		}
		if(actionEmotion==EmotionPadValue.Shame&&consequenceEmotion==EmotionPadValue.Distress){
			return EmotionPadValue.Remorse.ToPadVector();
		}
		if(actionEmotion==EmotionPadValue.Admiration&&consequenceEmotion==EmotionPadValue.Joy){
			return EmotionPadValue.Gratitude.ToPadVector();
		}
		if(actionEmotion==EmotionPadValue.Reproach&&consequenceEmotion==EmotionPadValue.Distress){
			return EmotionPadValue.Anger.ToPadVector();
		}
		return new PadVector(0,0,0);
	}

	private PadVector ConsequenceEmotion(Str consequence,out EmotionPadValue emotion){
		// A desirability of exactly 0 counts as Joy. The vector is not scaled here; ProcessEvent
		// scales it by praiseworthiness.
		if(myConsequencesDictionary.Get(consequence)>=0){
			emotion=EmotionPadValue.Joy;
		}else{
			emotion=EmotionPadValue.Distress;
		}
		return emotion.ToPadVector();
	}

	private PadVector ConsequenceForOtherEmotion(EmotionEvent emotionEvent,Str consequence,out EmotionPadValue emotion){
		//Intensidad de consecuencia pensada del otro personaje
		double desirability=myConsequencesDictionary.Get(consequence);

		//liking del sentimiento del otro personaje
		double liking=GetLikingFor(emotionEvent.GetTarget());
		// A liking of 0 or below takes the Resentment/Gloating branch. Negative desirability is
		// flipped so that only liking can change the preset's sign. Example: liking 0.5 and
		// desirability -0.4 give Pity (-0.4,-0.2,-0.5) scaled by 0.4 and then 0.5, i.e.
		// (-0.08,-0.04,-0.1).
		if(liking>0){
			if(desirability>=0){
				emotion=EmotionPadValue.HappyFor;
			}else{
				emotion=EmotionPadValue.Pity;
				desirability=-desirability;
			}
		}else{
			if(desirability>=0){
				emotion=EmotionPadValue.Resentment;
			}else{
				emotion=EmotionPadValue.Gloating;
				desirability=-desirability;
			}
		}

		return emotion.ToPadVector().Scale(desirability).Scale(liking);
	}

	#endregion

	public void ProcessEvent(EmotionEvent emotionEvent) {
		Debug.Log("*******************************");
		EmotionPadValue actionEmotion;//EMOCIÓN 1 
		double praiseworthiness=myActionsDictionary.Get(emotionEvent.GetAction());
		PadVector actionVector=ActionEmotion(emotionEvent,praiseworthiness,out actionEmotion);//Todos los valores de la emoción 1 y el liking multiplicado por el verbo
		Debug.Log("actionEmotion = "+actionEmotion);
		PadVector result=actionVector;
		// The norm must be taken now, because result starts as the same object as actionVector and
		// the in-place blends below overwrite it.
		double actionNorm=actionVector.Magnitude();
		Debug.Log("vecAction = "+actionVector);
		// The agent that performed the action appraises the source consequences; any other agent
		// appraises the event's general consequences.
		for(int i=0;i<(emotionEvent.GetSource()==this?emotionEvent.GetSourceConsequenceCount():emotionEvent.GetConsequenceCount());i++){
			EmotionPadValue consequenceEmotion;
			PadVector consequenceVector;
			if(emotionEvent.GetSource()==this){
				consequenceVector=ConsequenceEmotion(emotionEvent.GetSourceConsequence(i),out consequenceEmotion).Scale(praiseworthiness);
			}else{
				consequenceVector=ConsequenceForOtherEmotion(emotionEvent,emotionEvent.GetConsequence(i),out consequenceEmotion);
			}
			Debug.Log("emotion = "+consequenceEmotion);
			Debug.Log("vecConsequence = "+consequenceVector);
			// A tanh-based norm between 0 and √3; multiplied by actionNorm, it sets the strength
			// of the compound emotion.
			double consequenceNorm=consequenceVector.Magnitude();
			Debug.Log("consequenceNorm = "+consequenceNorm);

			//La suma de la emocion 1
			PadVector compoundVector=CompoundEmotion(actionEmotion,consequenceEmotion).Scale(actionNorm).Scale(consequenceNorm);
			
			//Aquí se suma el total de ambas emociones
			result=result.Blend(consequenceVector,result);
			// Blend writes into result, so each consequence vector and each compound vector
			// accumulates onto the running vector.
			result=result.Blend(compoundVector,result);
		}
		Debug.Log("result = "+result);
		// The personality supplies the baseline. The event result is blended onto it and written
		// back into result, giving the mood that is logged.
		PadVector baseline=myPersonality.FillBaselineEmotion(null);
		Debug.Log("baseline = "+baseline);
		//Aquí se le suma el mood
		result=baseline.Blend(result,result);//El mood se indica en el baseline
		Debug.Log("mood = "+result);
		Debug.Log("mood = "+MoodClassifier.Classify(result));
	}

	/// <summary>
	/// Every queued event is processed once, then the queue is emptied.
	/// </summary>
	public void update(float deltaTime,float gameplayDeltaTime) {
		// Count is read again on each pass, so events queued during processing are also handled
		// before the Clear below.
		for(int i=0;i<myIncomeEvents.Count;i++){
			ProcessEvent(myIncomeEvents[i]);
		}
		myIncomeEvents.Clear();
	}

}
}
