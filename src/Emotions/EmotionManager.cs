using System.Collections.Generic;
using Agents;

namespace Emotions{
/// <summary>
/// CLASE QUE ME ADMINISTRA LAS EMOCIONES DE LOS PERSONAJES
/// </summary>
public class EmotionManager{
	private List<EmotionAgent> myEmotionBrains=new List<EmotionAgent>();
	public void AddAgent(EmotionAgent p) {
		//El personaje que va a participar.
		myEmotionBrains.Add(p);
	}

	public void update(float deltaTime,float gameplayDeltaTime) {
		// The loop runs backwards, so agents update in reverse order of addition.
		for(int i=myEmotionBrains.Count-1;i>=0;i--){
			myEmotionBrains[i].update(deltaTime,gameplayDeltaTime);
		}
	}
}
}
