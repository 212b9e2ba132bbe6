/*
 * Builds behaviour trees from composite, decorator, lookup and game-specific nodes, runs them
 * through a TreeRunner, and compares each tick's result against an expected list. Each test gets a
 * fresh entity, blackboard and runner from the constructor, and myCalls counts how often the
 * blackboard's "call" delegate ran. Run and Ticks produce the actual and expected result lists in
 * the same shape, so a test is mostly one Assert.Equal per tree. Some tests also attach
 * descriptor, work or orientation components to the entity before ticking. The delay and turning
 * tests depend on wall-clock sleeps between ticks.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Agents;
using ControlFlow;
using Emotions;
using ni.ai.b3;
using ni.game.logic;
using ni.game.logic.features;
using ni.utils.str;
using Xunit;

namespace Tests{
/// <summary>
/// One class, because the runners share a static pool of stack entries.
/// </summary>
public class TreeTests{
	private readonly D.GameEntity myEntity=new D.GameEntity();
	private readonly e.BlackboardComponent myBlackboard=new e.BlackboardComponent();
	private readonly TreeRunner myRunner;
	/// <summary>
	/// Incremented by the delegate registered under "call", so a test can count how many Call()
	/// nodes actually ran.
	/// </summary>
	private int myCalls;

	public TreeTests(){
		myEntity.AddComponent(e.BlackboardComponent.index,myBlackboard);
		// Every Call() node names this same key, so all of them reach this one counter.
		myBlackboard.myBlackboard.A(Str.create("call"),(b.ActionCallback)delegate{ myCalls++; });
		myRunner=new TreeRunner(myEntity,new WorldEnvironment());
	}

	/// <summary>
	/// Ticks the tree until it ends, giving each tick's result.
	/// </summary>
	private List<NodeResult> Run(BehaviorNode root){
		myRunner.SetRootTask(root);
		List<NodeResult> results=new List<NodeResult>();
		do{
			results.Add(myRunner.Tick());
		}while(results[results.Count-1]==NodeResult.Running&&results.Count<20);
		return results;
	}

	/// <summary>
	/// Builds the expected list, for example Ticks(2,NodeResult.Success) gives Running, Running,
	/// Success, which matches Run on a tree that ends on its third tick.
	/// </summary>
	private static List<NodeResult> Ticks(int running,NodeResult last){
		List<NodeResult> results=new List<NodeResult>();
		for(int i=0;i<running;i++){
			results.Add(NodeResult.Running);
		}
		results.Add(last);
		return results;
	}

	private static IfBoolVarNode Flag(string name){
		return new IfBoolVarNode(Str.create(name));
	}

	private DoActionsFromBlackboardNode Call(){
		return new DoActionsFromBlackboardNode(Str.create("call"));
	}

	/// <summary>
	/// A tree that finishes on its second tick, so its parent gets the result on a resumed tick.
	/// </summary>
	private static SequenceNode TwoTicks(){
		return new SequenceNode("two ticks",new BehaviorNode[]{new CounterNode(1),new IdleNode()});
	}

	[Fact]
	public void SequenceOfSelectorAndCountersSucceeds(){
		BehaviorNode tree=new SequenceNode("root",new BehaviorNode[]{
			new SelectorNode("choose",new BehaviorNode[]{
				new SequenceNode("fails late",new BehaviorNode[]{new CounterNode(1),Flag("unset")}),
				new CounterNode(1)}),
			new CounterNode(2),Call()});
		// The first counter resumes on tick 2, where the selector starts the second counter; that
		// ends on tick 3 and starts the last counter, which ends on tick 5.
		Assert.Equal(Ticks(4,NodeResult.Success),Run(tree));
		// The selector succeeds through its second child, so the root sequence reaches Call
		// exactly once.
		Assert.Equal(1,myCalls);
	}

	[Fact]
	public void IfThenElseEndsAfterAMultiTickBranch(){
		BehaviorNode tree=new SequenceNode("root",new BehaviorNode[]{
			new IfThenElseNode(Flag("go"),new CounterNode(1),new CounterNode(2)),Call()});
		myRunner.SetBoolVariable(Str.create("go"),true);
		// With "go" true, the one-tick counter branch ends on the second tick; with it false, the
		// two-tick counter ends on the third.
		Assert.Equal(Ticks(1,NodeResult.Success),Run(tree));
		myRunner.SetBoolVariable(Str.create("go"),false);
		Assert.Equal(Ticks(2,NodeResult.Success),Run(tree));
		// One call per run, since both runs end by reaching Call.
		Assert.Equal(2,myCalls);
	}

	[Fact]
	public void CompositeAndDecoratorRules(){
		// Flags "a" and "b" were never set, so both children fail and the selector fails.
		Assert.Equal(Ticks(0,NodeResult.Failure),Run(new SelectorNode("none",new BehaviorNode[]{Flag("a"),Flag("b")})));
		// The sequence stops at the failing flag, so Call is never reached and myCalls stays 0.
		Assert.Equal(Ticks(0,NodeResult.Failure),Run(new SequenceNode("stops",new BehaviorNode[]{new EmptyNode(),Flag("a"),Call()})));
		Assert.Equal(0,myCalls);
		Assert.Equal(Ticks(0,NodeResult.Success),Run(new NegationNode(Flag("a"))));
		Assert.Equal(Ticks(0,NodeResult.Failure),Run(new NegationNode(new IdleNode())));
		// The negation passes Running through unchanged and inverts only the final Success.
		Assert.Equal(Ticks(1,NodeResult.Failure),Run(new NegationNode(TwoTicks())));
		Assert.Equal(Ticks(0,NodeResult.Success),Run(new AlwaysSucceedNode(Flag("a"))));
		Assert.Equal(Ticks(1,NodeResult.Success),Run(new AlwaysSucceedNode(new CounterNode(1))));
		// Three repetitions of Call finish over three ticks, and these are the only calls counted
		// by the check below.
		Assert.Equal(Ticks(2,NodeResult.Success),Run(new RepeaterNode(Call(),3)));
		Assert.Equal(Ticks(2,NodeResult.Success),Run(new RepeaterNode(new CounterNode(1),2)));
		Assert.Equal(3,myCalls);
	}

	[Fact]
	public void VariablesAndReset(){
		// The same name is used for a bool, a float and a string, which are kept as separate
		// variables.
		Str name=Str.create("v");
		myRunner.SetBoolVariable(name,true);
		Assert.Equal(Ticks(0,NodeResult.Success),Run(Flag("v")));
		myRunner.SetBoolVariable(name,false);
		Assert.Equal(Ticks(0,NodeResult.Failure),Run(Flag("v")));
		myRunner.SetBoolVariable(name,true);
		myRunner.SetFloatVariable(name,2.5f);
		myRunner.SetStringVariable(name,"text");
		Assert.Equal(2.5f,myRunner.GetFloatVariable(name));
		Assert.Equal("text",myRunner.GetStringVariable(name));
		// A float that was never set reads as 0.
		Assert.Equal(0f,myRunner.GetFloatVariable(Str.create("missing")));
		myRunner.ResetVariables();
		// After ResetVariables, each kind reads its default: false, 0 and null.
		Assert.False(myRunner.GetBoolVariable(name));
		Assert.Equal(0f,myRunner.GetFloatVariable(name));
		Assert.Null(myRunner.GetStringVariable(name));
	}

	[Fact]
	public void NewRootReplacesARunningTree(){
		myRunner.SetRootTask(new SequenceNode("long",new BehaviorNode[]{new CounterNode(5),Call()}));
		// The counter keeps the sequence Running, so Call has not run yet.
		Assert.Equal(NodeResult.Running,myRunner.Tick());
		myRunner.SetRootTask(new EmptyNode());
		Assert.Equal(NodeResult.Success,myRunner.Tick());
		Assert.Equal(NodeResult.Success,myRunner.TickWithRootCheck());
		// The replaced tree never resumes, so its Call never runs.
		Assert.Equal(0,myCalls);
		string raised=null;
		// The handler gets the string given to RaiseSignal.
		myRunner.SetSignalHandler(signal=>raised=signal);
		myRunner.RaiseSignal("done");
		Assert.Equal("done",raised);
		Assert.Throws<ArgumentNullException>(()=>myRunner.SetRootTask(null));
	}

	[Fact]
	public void DelayWaitsItsDelay(){
		myRunner.SetRootTask(new DelayNode(100));
		Assert.Equal(NodeResult.Running,myRunner.Tick());
		Assert.Equal(NodeResult.Running,myRunner.Tick());
		// Sleeping 150 ms passes the 100 ms delay with margin; the ticks before it come too early
		// to finish.
		Thread.Sleep(150);
		Assert.Equal(NodeResult.Success,myRunner.Tick());
	}

	[Fact]
	public void LookupFindsRegisteredTrees(){
		TreeLibrary library=new TreeLibrary();
		library.Register(Str.create("call"),Call());
		Assert.Equal(Ticks(0,NodeResult.Success),Run(new LookupNode(library,Str.create("call"))));
		Assert.Equal(1,myCalls);
		Assert.Equal(Ticks(0,NodeResult.Failure),Run(new LookupNode(library,Str.create("unknown"))));
		library.Register(Str.create("two ticks"),TwoTicks());
		Assert.Equal(Ticks(1,NodeResult.Success),Run(new LookupNode(library,Str.create("two ticks"))));
		// Registering a name a second time in the same library throws instead of overwriting.
		Assert.Throws<ArgumentException>(()=>library.Register(Str.create("call"),new EmptyNode()));
		// TreeRegistry is static, so this entry stays registered after the test ends.
		TreeRegistry.Register(Str.create("registry.empty"),new EmptyNode());
		Assert.Equal(Ticks(0,NodeResult.Success),Run(new LookupNode(TreeRegistry.myLookupTable,Str.create("registry.empty"))));
	}

	/// <summary>
	/// Each call adds a new descriptor; the tests that follow rely on the latest role being the one
	/// the nodes see.
	/// </summary>
	private void SetRole(string role){
		e.DescriptorComponent descriptor=new e.DescriptorComponent();
		descriptor.myGameObjectDescriptor=new e.GameObjectDescriptor(Str.create(role));
		myEntity.AddComponent(e.DescriptorComponent.index,descriptor);
	}

	[Fact]
	public void CheckRolePassesWorkersAndHermesWithTheOctopus(){
		CheckRoleNode check=new CheckRoleNode();
		SetRole("worker");
		Assert.Equal(Ticks(0,NodeResult.Success),Run(check));
		SetRole("hermes");
		// A "hermes" only passes once the last worked item is "octopus"; with no item, or "shell",
		// it fails.
		Assert.Equal(Ticks(0,NodeResult.Failure),Run(check));
		myBlackboard.myBlackboard.A(SystemStrings.str_lastWorkedItem,Str.create("shell"));
		Assert.Equal(Ticks(0,NodeResult.Failure),Run(check));
		myBlackboard.myBlackboard.A(SystemStrings.str_lastWorkedItem,Str.create("octopus"));
		Assert.Equal(Ticks(0,NodeResult.Success),Run(check));
		SetRole("guard");
		// A "guard" fails even with "octopus" still on the blackboard.
		Assert.Equal(Ticks(0,NodeResult.Failure),Run(check));
	}

	[Fact]
	public void AfterWorkRunsTheRolesFeatureOnceStopped(){
		SetRole("worker");
		e.WorkComponent work=new e.WorkComponent();
		work.myWorkRequest=new e.WorkRequest();
		work.myWorkRequest.myActorWorkFeature=new ActorWorkFeature();
		myEntity.AddComponent(e.WorkComponent.index,work);
		Str process=SystemStrings.str_workingProcess;
		myBlackboard.myBlackboard.A(process,Str.create("working"));
		myRunner.SetRootTask(new AfterWorkNode());
		// While the working process is "working", the node keeps returning Running.
		Assert.Equal(NodeResult.Running,myRunner.Tick());

		myBlackboard.myBlackboard.A(process,SystemStrings.str_stopped);
		Assert.Equal(Ticks(0,NodeResult.Success),Run(new AfterWorkNode()));
		// Once stopped, the node succeeds and sets the process to the same
		// str_workerActionsComplete instance.
		Assert.Same(AfterWorkNode.str_workerActionsComplete,myBlackboard.myBlackboard.B(process));

		work.myWorkRequest.myActorWorkFeature.setWorkCompletedWorkerFeature(SystemStrings.str_worker,new FeatureBase(entity=>myCalls++));
		// The process is set back to stopped because the previous run overwrote it.
		myBlackboard.myBlackboard.A(process,SystemStrings.str_stopped);
		Assert.Equal(Ticks(0,NodeResult.Success),Run(new AfterWorkNode()));
		// The worker feature registered above runs once when work completes.
		Assert.Equal(1,myCalls);
		Assert.Same(AfterWorkNode.str_workerActionsComplete,myBlackboard.myBlackboard.B(process));
	}

	[Fact]
	public void LookAtUserTurnsToThreeHalvesPi(){
		e.OrientationComponent orientation=new e.OrientationComponent();
		myEntity.AddComponent(e.OrientationComponent.index,orientation);
		// One step is 22.5 degrees, that is PI/8 radians, about 0.3927.
		float step=(float)(22.5/180*Math.PI);
		// Starting two steps short of 3PI/2, the recorded headings are the start, one step on, and
		// then 3PI/2.
		orientation.A((float)(1.5*Math.PI)-2*step);
		myRunner.SetRootTask(new LookAtUserNode(1));
		List<float> headings=new List<float>();
		while(myRunner.Tick()==NodeResult.Running&&headings.Count<10){
			headings.Add(orientation.C());
			// The short sleep lets the node's delay pass before the next tick.
			Thread.Sleep(5);
		}
		Assert.Equal(new[]{(float)(1.5*Math.PI)-2*step,(float)(1.5*Math.PI)-step,(float)(1.5*Math.PI)},headings.ToArray(),new Tolerance());
		// -PI/2 is the same heading: the node ends after its first delay.
		orientation.A((float)(-.5*Math.PI));
		Assert.Equal(NodeResult.Running,myRunner.Tick());
		Thread.Sleep(5);
		Assert.Equal(NodeResult.Success,myRunner.Tick());
		Assert.Equal((float)(-.5*Math.PI),orientation.C());
	}

	/// <summary>
	/// Compares turned headings within 1e-4, since the computed angles carry float rounding error.
	/// </summary>
	private class Tolerance:IEqualityComparer<float>{
		public bool Equals(float a,float b){
			return Math.Abs(a-b)<1e-4;
		}

		public int GetHashCode(float value){
			// A constant hash keeps values that compare as close from ever landing in different
			// hash buckets.
			return 0;
		}
	}
}
}
