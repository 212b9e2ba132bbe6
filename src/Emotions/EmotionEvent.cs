using System.Collections.Generic;
using ni.utils.str;
using Agents;

namespace Emotions{
/// <summary>
/// CLASE DONDE SE ADMINISTRA QUÉ LE SUCEDE A AMBOS PERSONAJES
/// </summary>
public class EmotionEvent {

	#region PROPIEDADES & VARIABLES
	/// <summary>
	/// Recibe la acción (verbo) de quién lo va a recibir.
	/// </summary>
	private Str myAction;
	/// <summary>
	/// Recibe el personaje que hace la acción (verbo)
	/// </summary>
	private EmotionAgent mySource;
	/// <summary>
	/// Recibe el personaje que recibirá la acción (verbo)
	/// </summary>
	private EmotionAgent myTarget;
	/// <summary>
	/// consequence = consecuencia que obtiene un personaje respecto a otra relación
	/// </summary>
	private Str myConsequence0;
	private Str myConsequence1;
	private List<Str> myConsequences;
	/// <summary>
	/// The first two consequences live in fields and the rest in a list made only when needed, so
	/// events with up to two consequences create no list.
	/// </summary>
	private int myConsequencesCount=0;

	private Str mySrcConsequence0;
	private Str mySrcConsequence1;
	private List<Str> mySrcConsequences;
	private int mySrcConsequencesCount=0;
	#endregion

	public EmotionEvent(Str action,EmotionAgent source,EmotionAgent target) {
		myAction=action;
		mySource=source;
		myTarget=target;
	}

	public Str GetAction() {
		return myAction;
	}

	public void SetAction(Str action) {
		myAction=action;
	}

	public EmotionAgent GetSource() {
		return mySource;
	}

	public void SetSource(EmotionAgent source) {
		mySource=source;
	}

	public EmotionAgent GetTarget() {
		return myTarget;
	}

	public void SetTarget(EmotionAgent target) {
		myTarget=target;
	}

	public void AddConsequence(Str p) {
		switch(myConsequencesCount){
		case 0:myConsequence0=p;break;
		case 1:myConsequence1=p;break;
		default:
			if(myConsequences==null){
				myConsequences=new List<Str>();
			}
			myConsequences.Add(p);
			break;
		}
		myConsequencesCount++;
	}

	public void AddSourceConsequence(Str p) {
		switch(mySrcConsequencesCount){
		case 0:mySrcConsequence0=p;break;
		case 1:mySrcConsequence1=p;break;
		default:
			if(mySrcConsequences==null){
				mySrcConsequences=new List<Str>();
			}
			mySrcConsequences.Add(p);
			break;
		}
		mySrcConsequencesCount++;
	}

	/// <summary>
	/// Index i at 2 or above maps to list slot i-2. Indexes 0 and 1 return the field even when it
	/// was never set.
	/// </summary>
	public Str GetConsequence(int i) {
		switch(i){
		case 0:return myConsequence0;
		case 1:return myConsequence1;
		default:
			if(myConsequences!=null){
				return myConsequences[i-2];
			}
			throw new System.IndexOutOfRangeException("Index = "+i+" but count = "+myConsequencesCount);
		}
	}

	public Str GetSourceConsequence(int i) {
		switch(i){
		case 0:return mySrcConsequence0;
		case 1:return mySrcConsequence1;
		default:
			if(mySrcConsequences!=null){
				return mySrcConsequences[i-2];
			}
			throw new System.IndexOutOfRangeException("Index = "+i+" but count = "+mySrcConsequencesCount);
		}
	}

	public int GetConsequenceCount() {
		return myConsequencesCount;
	}

	public int GetSourceConsequenceCount() {
		return mySrcConsequencesCount;
	}
}
}
