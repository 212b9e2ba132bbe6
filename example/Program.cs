// The game's part, and no more: two agents appraise an event, then a small tree runs on an entity.
using Agents;
using ControlFlow;
using Emotions;
using ni.ai.b3;
using ni.serialization;
using ni.utils.str;

public static class Program{
	public static void Main(){
		// Bob's tables rate help at .8 and tired at -.3, and he has no relations list.
		EmotionAgent bob=EmotionAgent.Deserialize(new JsonSerializer(
			"{\"id\":\"bob\",\"race\":\"human\",\"personality\":{\"o\":0.4,\"c\":0.6,\"e\":0.7,\"a\":0.5,\"n\":0.2},"+
			"\"actions\":[{\"tag\":\"help\",\"praiseworthiness\":0.8}],\"consequences\":[{\"tag\":\"tired\",\"desirability\":-0.3}]}"));
		// Alice rates the same help at .6, and likes bob at .7 and the human race at .5.
		EmotionAgent alice=EmotionAgent.Deserialize(new JsonSerializer(
			"{\"id\":\"alice\",\"race\":\"human\",\"personality\":{\"o\":0.6,\"c\":0.3,\"e\":0.4,\"a\":0.8,\"n\":0.3},"+
			"\"actions\":[{\"tag\":\"help\",\"praiseworthiness\":0.6}],\"consequences\":[{\"tag\":\"gift\",\"desirability\":0.4}],"+
			"\"relations\":[{\"tag\":\"bob\",\"l\":0.7},{\"tag\":\"human\",\"l\":0.5}]}"));
		EmotionManager manager=new EmotionManager();
		manager.AddAgent(bob);
		manager.AddAgent(alice);
		// Bob is the event's source and alice its target; gift is added as a consequence and tired
		// as a source consequence.
		EmotionEvent help=new EmotionEvent(Str.create("help"),bob,alice);
		help.AddConsequence(Str.create("gift"));
		help.AddSourceConsequence(Str.create("tired"));
		// Both agents queue the same event, and the manager's update below handles their queues.
		bob.QueueEvent(help);
		alice.QueueEvent(help);
		manager.update(.02f,.02f);

		D.GameEntity entity=new D.GameEntity();
		e.BlackboardComponent blackboard=new e.BlackboardComponent();
		// The key must be the same interned Str the action node is given below, since Str
		// instances compare by reference.
		blackboard.myBlackboard.A(Str.create("wave"),(b.ActionCallback)delegate{ System.Console.WriteLine("wave"); });
		entity.AddComponent(e.BlackboardComponent.index,blackboard);
		TreeRunner runner=new TreeRunner(entity,new ni.game.logic.WorldEnvironment());
		runner.SetRootTask(new SequenceNode("greet",new BehaviorNode[]{
			new IfBoolVarNode(Str.create("ready")),new CounterNode(2),new DoActionsFromBlackboardNode(Str.create("wave"))}));
		// The variable is set before the first tick, so it already holds when the sequence first
		// runs.
		runner.SetBoolVariable(Str.create("ready"),true);
		NodeResult result;
		// Running and Failure both lead to another tick; only Success ends the loop.
		do{
			result=runner.Tick();
			System.Console.WriteLine("tick = "+result);
		}while(result!=NodeResult.Success);
	}
}
