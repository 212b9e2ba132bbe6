using ni.serialization;
using ni.utils.str;
using Emotions;
using System.Collections.Generic;
using UnityEngine;

namespace Agents{

public class EmotionAgent:ISerializable{

	#region PROPIEDADES & VARIABLES
	private Str myId=Str.Empty;
	private Str myRace;
	private Str myFaction;
	//Personalidad de cada personaje
	private readonly Personality myPersonality=new Personality();
	/// <summary>
	/// Condiciones de emociones que son producidas por verbos
	/// </summary>
	private readonly ValueTable<Str,float> myActionsDictionary=new ValueTable<Str,float>();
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
	/// The relation is looked up by id first, then faction, then race. One of the three must exist,
	/// since the result is used without a null check.
	/// </summary>
	private double GetLikingFor(EmotionAgent p){
		Relationship relation=mySocialRelations.Get(p.myId);
		if(relation==null){
			relation=mySocialRelations.Get(p.myFaction);
		}
		if(relation==null){
			relation=mySocialRelations.Get(p.myRace);
		}
		return relation.GetLiking();
	}

	private PadVector ActionEmotion(EmotionEvent q,double p,out EmotionPadValue r){
		// An action by this agent is judged without liking. Praiseworthiness zero picks Shame, but
		// scaling by zero leaves a zero vector.
		if(q.GetSource()==this){
			if(p>0){
				r=EmotionPadValue.Pride;
			}else{
				r=EmotionPadValue.Shame;
			}
			return r.ToPadVector().Scale(p);
		}
		double s=GetLikingFor(q.GetSource());
		if(p>0){
			r=EmotionPadValue.Admiration;
		}else{
			r=EmotionPadValue.Reproach;
		}
		// Liking multiplies the result, so a negative liking flips the sign of Admiration or
		// Reproach.
		return r.ToPadVector().Scale(p).Scale(s);
	}

	/// <summary>
	/// Only these four pairs compound. Every other pair gives a zero vector, which adds nothing
	/// when blended.
	/// </summary>
	private PadVector CompoundEmotion(EmotionPadValue p,EmotionPadValue q){
		if(p==EmotionPadValue.Pride&&q==EmotionPadValue.Joy){
			return EmotionPadValue.Gratification.ToPadVector();
		}
		if(p==EmotionPadValue.Shame&&q==EmotionPadValue.Distress){
			return EmotionPadValue.Remorse.ToPadVector();
		}
		if(p==EmotionPadValue.Admiration&&q==EmotionPadValue.Joy){
			return EmotionPadValue.Gratitude.ToPadVector();
		}
		if(p==EmotionPadValue.Reproach&&q==EmotionPadValue.Distress){
			return EmotionPadValue.Anger.ToPadVector();
		}
		return new PadVector(0,0,0);
	}

	private PadVector ConsequenceEmotion(Str consequence,out EmotionPadValue r){
		if(myConsequencesDictionary.Get(consequence)>=0){
			r=EmotionPadValue.Joy;
		}else{
			r=EmotionPadValue.Distress;
		}
		return r.ToPadVector();
	}

	private PadVector ConsequenceForOtherEmotion(EmotionEvent q,Str p,out EmotionPadValue r){
		//Intensidad de consecuencia pensada del otro personaje
		double pv=myConsequencesDictionary.Get(p);

		//liking del sentimiento del otro personaje
		double pvv=GetLikingFor(q.GetTarget());
		// A liking of exactly zero falls into the not-liked branch.
		if(pvv>0){
			if(pv>=0){
				r=EmotionPadValue.HappyFor;
			}else{
				r=EmotionPadValue.Pity;
				// The desirability is made positive. Only the liking's sign remains in the final
				// scale. Example: liking -.5 and desirability -.4 give Gloating scaled by -.2.
				pv=-pv;
			}
		}else{
			if(pv>=0){
				r=EmotionPadValue.Resentment;
			}else{
				r=EmotionPadValue.Gloating;
				pv=-pv;
			}
		}

		// Example: liking .5 and desirability .4 give HappyFor scaled by .2.
		return r.ToPadVector().Scale(pv).Scale(pvv);
	}

	#endregion

	public void ProcessEvent(EmotionEvent p) {
		Debug.Log("*******************************");
		EmotionPadValue r;//EMOCIÓN 1 
		double pv=myActionsDictionary.Get(p.GetAction());
		PadVector v=ActionEmotion(p,pv,out r);//Todos los valores de la emoción 1 y el liking multiplicado por el verbo
		Debug.Log("actionEmotion = "+r);
		PadVector p2=v;
		// The tanh norm bounds the action's strength for scaling the compound emotion.
		double pvv=v.Magnitude();
		Debug.Log("vecAction = "+v);
		for(int i=0;i<(p.GetSource()==this?p.GetSourceConsequenceCount():p.GetConsequenceCount());i++){
			EmotionPadValue rr;
			PadVector vv;
			if(p.GetSource()==this){
				// The agent's own consequences are weighted by the action's praiseworthiness.
				vv=ConsequenceEmotion(p.GetSourceConsequence(i),out rr).Scale(pv);
			}else{
				vv=ConsequenceForOtherEmotion(p,p.GetConsequence(i),out rr);
			}
			Debug.Log("emotion = "+rr);
			Debug.Log("vecConsequence = "+vv);
			double pvvv=vv.Magnitude();
			Debug.Log("consequenceNorm = "+pvvv);

			//La suma de la emocion 1
			PadVector vvv=CompoundEmotion(r,rr).Scale(pvv).Scale(pvvv);
			
			//Aquí se suma el total de ambas emociones
			p2=p2.Blend(vv,p2);
			p2=p2.Blend(vvv,p2);
		}
		Debug.Log("result = "+p2);
		PadVector pppp=myPersonality.FillBaselineEmotion(null);
		Debug.Log("baseline = "+pppp);
		//Aquí se le suma el mood
		p2=pppp.Blend(p2,p2);//El mood se indica en el baseline
		Debug.Log("mood = "+p2);
		Debug.Log("mood = "+MoodClassifier.Classify(p2));
	}

	/// <summary>
	/// Every queued event is processed once, then the queue is emptied.
	/// </summary>
	public void update(float deltaTime,float gameplayDeltaTime) {
		for(int i=0;i<myIncomeEvents.Count;i++){
			EmotionEvent centurion=myIncomeEvents[i];
			ProcessEvent(centurion);
		}
		myIncomeEvents.Clear();
	}

}
}
