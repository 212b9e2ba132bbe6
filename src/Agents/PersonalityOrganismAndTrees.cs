/*
 * Holds three groups of code: trait and relationship records that write themselves to JSON under
 * one-letter keys, an organism model whose two reservoirs drain over time until one falls below
 * its limit, and a behavior-tree runtime with its nodes. In the tree code, TreeRunner keeps a
 * stack of StackEntry objects, one per started node that has not finished. A node that returns
 * Running stays on the stack, and later ticks resume the top entry and hand its finished result to
 * the entry beneath as the `state` argument. Nodes keep their progress in that entry rather than
 * in fields, and trees can be shared by name through TreeRegistry, TreeLibrary and LookupNode.
 * Most composite and decorator nodes push a child, tick it at once, and pop it again if it
 * finished in that same tick.
 */
namespace Agents
{
    using ni.serialization;


    /// <summary>
    /// Holds five trait scores and a baseline Emotions.PadVector derived from them. The baseline is
    /// computed only by the five-value constructor and by unSerialize, so the parameterless
    /// constructor leaves it null until unSerialize runs.
    /// </summary>
    public class Personality : ni.serialization.ISerializable
    {
        private double myOpenness;
        private double myConscientiousness;
        private double myExtroversion;
        private double myAgreeableness;
        private double myNeuroticism;
        private Emotions.PadVector myBaselineEmotion;

        public Personality() { }

        public Personality(double openness, double conscientiousness, double extroversion, double agreeableness, double neuroticism)
        {
            myOpenness = openness;
            myConscientiousness = conscientiousness;
            myExtroversion = extroversion;
            myAgreeableness = agreeableness;
            myNeuroticism = neuroticism;
            myBaselineEmotion = ComputeBaselineEmotion();
        }

        /// <summary>
        /// Each component is a fixed weighted sum of the traits, with no clamping. With all five
        /// traits at 1.0, pleasure is 0.59 + 0.19 + 0.21 = 0.99, dominance is 0.57 + 0.30 + 0.15 =
        /// 1.02, and arousal is 0.60 - 0.32 + 0.25 + 0.17 = 0.70. Agreeableness is the only trait
        /// with a negative weight, and only on arousal. Nothing is stored here; callers assign the
        /// result themselves.
        /// </summary>
        public Emotions.PadVector ComputeBaselineEmotion()
        {
            double pleasure = 0.59 * myAgreeableness + 0.19 * myNeuroticism + 0.21 * myExtroversion;
            double dominance = 0.57 * myNeuroticism + 0.30 * myAgreeableness + 0.15 * myOpenness;
            double arousal = 0.60 * myExtroversion + -0.32 * myAgreeableness + 0.25 * myOpenness + 0.17 * myConscientiousness;

            return new Emotions.PadVector(pleasure, dominance, arousal);
        }

        public double GetOpenness() { return myOpenness; }
        public double GetConscientiousness() { return myConscientiousness; }
        public double GetExtroversion() { return myExtroversion; }
        public double GetAgreeableness() { return myAgreeableness; }
        public double GetNeuroticism() { return myNeuroticism; }

        /// <summary>
        /// With no target, a new PadVector is built from the baseline through its one-argument
        /// constructor. With a target, CopyFrom writes the baseline into it and that same object is
        /// returned, so a caller can reuse one vector across calls.
        /// </summary>
        public Emotions.PadVector FillBaselineEmotion(Emotions.PadVector target = null)
        {
            if (target == null)
            {
                return new Emotions.PadVector(myBaselineEmotion);
            }

            target.CopyFrom(myBaselineEmotion);

            return target;
        }

        /// <summary>
        /// Only the five traits are written, because unSerialize recomputes the baseline from them.
        /// </summary>
        public void serialize(JsonSerializer js)
        {
            js.add("o", myOpenness);
            js.add("c", myConscientiousness);
            js.add("e", myExtroversion);
            js.add("a", myAgreeableness);
            js.add("n", myNeuroticism);
        }

        /// <summary>
        /// Reads the same five keys that serialize writes, then rebuilds the baseline so it matches
        /// the loaded traits.
        /// </summary>
        public void unSerialize(JsonSerializer js)
        {
            myOpenness = js.getFloat("o");
            myConscientiousness = js.getFloat("c");
            myExtroversion = js.getFloat("e");
            myAgreeableness = js.getFloat("a");
            myNeuroticism = js.getFloat("n");
            myBaselineEmotion = ComputeBaselineEmotion();
        }
    }

    /// <summary>
    /// Holds five float values with plain get/set pairs and no range checks. serialize and
    /// unSerialize must use the same key for each field: l, d, f, s and t.
    /// </summary>
    public class Relationship : ni.serialization.ISerializable
    {
        private float myLiking;
        private float myDominance;
        private float myFamiliarity;
        private float mySolidarity;
        private float myLastContactTime;
        public float GetLiking() { return myLiking; }
        public void SetLiking(float value) { myLiking = value; }
        public float GetDominance() { return myDominance; }
        public void SetDominance(float value) { myDominance = value; }
        public float GetFamiliarity() { return myFamiliarity; }
        public void SetFamiliarity(float value) { myFamiliarity = value; }
        public float GetSolidarity() { return mySolidarity; }
        public void SetSolidarity(float value) { mySolidarity = value; }
        public float GetLastContactTime() { return myLastContactTime; }
        public void SetLastContactTime(float value) { myLastContactTime = value; }

        public void serialize(JsonSerializer js)
        {
            js.add("l", myLiking);
            js.add("d", myDominance);
            js.add("f", myFamiliarity);
            js.add("s", mySolidarity);
            js.add("t", myLastContactTime);
        }

        public void unSerialize(JsonSerializer js)
        {
            myLiking = js.getFloat("l");
            myDominance = js.getFloat("d");
            myFamiliarity = js.getFloat("f");
            mySolidarity = js.getFloat("s");
            myLastContactTime = js.getFloat("t");
        }
    }
}
namespace Emotions
{
    using ni.utils.str;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Tracks lifetime and two Reservoir instances, fluids and flesh, which drain on each update.
    /// The organism dies once either amount falls below its reservoir's limit, and only Reset makes
    /// it alive again. Both reservoirs are assigned only through the protected setters. A subclass
    /// must call SetFlesh and SetFluids before any getter, update, absorb or Reset, because those
    /// dereference the reservoirs without null checks.
    /// </summary>
    public class Organism
    {
        private double myLifeSeconds = 0;
        private bool myAlive = true;

        private Reservoir myFluids;

        private Reservoir myFlesh;

        protected void SetFlesh(Reservoir reservoir)
        {
            myFlesh = reservoir;
        }

        protected void SetFluids(Reservoir reservoir)
        {
            myFluids = reservoir;
        }

        private Reservoir GetFluids() { return myFluids; }
        private void AssignFluids(Reservoir reservoir)
        {
            myFluids = reservoir;
        }

        public bool IsAlive() { return myAlive; }

        public double GetFleshAmount() { return myFlesh.GetAmount(); }

        public double GetLifeSeconds() { return myLifeSeconds; }

        public double GetTotalAmount() { return myFlesh.GetAmount() + myFluids.GetAmount(); }

        public double GetFluidsAmount() { return myFluids.GetAmount(); }

        public double GetFluidsNormal() { return myFluids.GetNormal(); }

        public double GetFluidsDepletion() { return myFluids.GetDepletionFraction(); }

        public double GetFleshDepletion() { return myFlesh.GetDepletionFraction(); }

        /// <summary>
        /// Once dead, the call returns before time or amounts change. Flesh drains at its own
        /// amount times its rate, so its loss per second shrinks as it shrinks. Example: flesh 50,
        /// flesh rate 1e-5 per second and 10 seconds give a loss of 50 × 1e-5 × 10 = 0.005.
        /// </summary>
        public void update(double timeInSeconds)
        {
            if (!myAlive)
                return;

            myLifeSeconds += timeInSeconds;
            // The fluids drain uses the flesh amount from before this call's flesh update, so
            // swapping the two update steps would change the fluids loss whenever time passes.
            myFluids.update(timeInSeconds, myFlesh.GetAmount() * myFluids.GetRateInSeconds());
            if (myFluids.GetAmount() < myFluids.GetLimit())
            {
                myAlive = false;
            }
            // The flesh step still runs when the fluids check has just set myAlive to false; the
            // early return only applies from the next call.
            myFlesh.update(timeInSeconds, myFlesh.GetAmount() * myFlesh.GetRateInSeconds());
            if (myFlesh.GetAmount() < myFlesh.GetLimit())
            {
                myAlive = false;
            }
        }

        public void AbsorbIntoFluids(double amount) { myFluids.Absorb(amount); }
        public void AbsorbIntoFlesh(double amount) { myFlesh.Absorb(amount); }

        /// <summary>
        /// Revives the organism, zeroes its lifetime and refills both reservoirs to their normal
        /// amounts.
        /// </summary>
        public void Reset()
        {
            myAlive = true;
            myLifeSeconds = 0;
            myFluids.Reset();
            myFlesh.Reset();
        }
    }

    /// <summary>
    /// Stores an amount that starts at myNormal. The amount drops linearly by the rate the caller
    /// passes to update, can be topped up by Absorb to at most myNormal, and is reported relative
    /// to myNormal. The amount is never floored here; Organism compares it with myLimit itself.
    /// </summary>
    public class Reservoir
    {
        private double myNormal;
        private double myLimit;
        private double myAmount;
        private double myRateInSeconds;
        private double myAbsorbCoeff;
        private const double SECONDS_PER_DAY = 24 * 60 * 60;

        public Reservoir(double normal, double lim, double decayInDays, double absorbCoeff, double baseDecayCoefficient)
        {
            myAbsorbCoeff = absorbCoeff;
            myNormal = myAmount = normal;
            // lim is a fraction of normal: normal 100 with lim 0.3 gives a limit of 100 - 0.3 ×
            // 100 = 70. A lim of 1 or more gives a limit at or below zero, which the check below
            // rejects.
            myLimit = myNormal - lim * myNormal;
            // This converts to a per-second rate: baseDecayCoefficient 1 and decayInDays 2 give 2
            // / 86400, about 2.3e-5 per second.
            myRateInSeconds = baseDecayCoefficient * decayInDays / SECONDS_PER_DAY;
            // The fields are assigned before these checks. A failed check throws
            // ConfigurationException out of the constructor, so no object reaches the caller.
            if (myNormal <= 0)
            {
                throw new global::a.ConfigurationException("myNormal must be positive: " + myNormal);
            }
            if (myLimit <= 0) {
                throw new global::a.ConfigurationException("myLimit must be positive: " + myLimit);
            }
            if (myRateInSeconds <= 0)
            {
                throw new global::a.ConfigurationException("myRateInSeconds must be positive: " + myRateInSeconds);
            }
        }

        

        public double GetNormal() { return myNormal; }
        public double GetLimit() { return myLimit; }
        public double GetRateInSeconds() { return myRateInSeconds; }

        /// <summary>
        /// Normal 100 with amount 70 gives 0.3. The result exceeds 1 once the amount drops below
        /// zero, since update does not clamp.
        /// </summary>
        public double GetDepletionFraction() { return (myNormal - myAmount) / myNormal; }

        public double GetAmount() { return myAmount; }

        public void Reset() { myAmount = myNormal; }

        /// <summary>
        /// The absorbed amount is scaled by myAbsorbCoeff, so amount 10 with coeff 0.5 adds 5. The
        /// result is capped at myNormal, and a negative amount lowers it with no floor.
        /// </summary>
        public void Absorb(double amount)
        {
            myAmount += amount * myAbsorbCoeff;
            if (myNormal < myAmount)
            {
                myAmount = myNormal;
            }
        }

        /// <summary>
        /// Subtracts timeInSeconds × rateInSeconds with no clamp. The rate comes from the caller,
        /// not from myRateInSeconds; Organism passes myRateInSeconds multiplied by the flesh
        /// amount.
        /// </summary>
        public void update(double timeInSeconds, double rateInSeconds)
        {
            myAmount -= timeInSeconds * rateInSeconds;
        }
    }
}
namespace Emotions
{
    /// <summary>
    /// One process-wide TreeLibrary, so a tree registered under a name can be found from any code.
    /// For example, a LookupNode built with myLookupTable finds it on its next tick.
    /// </summary>
    public static class TreeRegistry
    {

        /// <summary>
        /// The field is public and assignable, so replacing the library drops every earlier
        /// registration for later Register and Find calls.
        /// </summary>
        public static global::Agents.TreeLibrary myLookupTable = new global::Agents.TreeLibrary();

        /// <summary>
        /// A name that is already registered makes Dictionary.Add throw ArgumentException; there is
        /// no overwrite.
        /// </summary>
        public static void Register(ni.utils.str.Str name, BehaviorNode tree)
        {
            myLookupTable.Register(name, tree);
        }

        public static BehaviorNode Find(ni.utils.str.Str name) {
            return myLookupTable.Find(name);
        }
    }
}
namespace Emotions {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using a;
    using D;
    using ni.ai.b3;
    using ni.game.logic;
    using ni.utils.debug;
    using ni.utils.str;


    /// <summary>
    /// Runs one behavior tree for one entity, tick by tick. The call stack holds a StackEntry for
    /// each started node that has not finished. A node that returns Running keeps its entry, and
    /// the next Tick resumes from the top of the stack instead of from the root. The runner also
    /// holds named bool, float and string variables for nodes to read and write, and one optional
    /// signal handler.
    /// </summary>
    public class TreeRunner {
        private readonly GameEntity myEntity;
        private readonly WorldEnvironment myEnvironment;
        private BehaviorNode myRootTask;
        /// <summary>
        /// Bool variables are stored as the set of names that are true; false is the absence of the
        /// name.
        /// </summary>
        private readonly HashSet<Str> myBoolVariables = new HashSet<Str>();
        private readonly Dictionary<Str, float> myFloatsVariables = new Dictionary<Str, float>();
        private readonly Dictionary<Str, string> myStringsVariables = new Dictionary<Str, string>();
        /// <summary>
        /// This pool is static, so spare entries are shared by every TreeRunner in the process.
        /// PopNode puts entries here and PushNode takes them out again.
        /// </summary>
        private static readonly Stack<StackEntry> myFreeStackEntries = new Stack<StackEntry>();
        private SignalHandler mySignalDelegate = null;

        /// <summary>
        /// Scratch state for one started node; the node types here use only the fields they need.
        /// Selector and sequence nodes keep their child list in myNodes and their position in
        /// myInt. Counters and repeaters count in myInt, timers keep a deadline in myFloat, and
        /// IfThenElseNode keeps its phase in myNode. The field node is the node that owns the entry
        /// and that Tick resumes.
        /// </summary>
        public class StackEntry {
            public List<BehaviorNode> myNodes;
            public int myInt;
            public float myFloat;
            public BehaviorNode myNode;
            public BehaviorNode node;
            /// <summary>
            /// Resets every field so an entry taken from the pool behaves like a new one. DelayNode
            /// and LookAtUserNode rely on this, treating a myFloat of zero as no deadline set yet.
            /// </summary>
            public void Clear() {
                myNodes = null;
                myInt = 0;
                myFloat = 0;
                myNode = null;
                node = null;
            }
        }

        private readonly Stack<StackEntry> myCallStack = new Stack<StackEntry>();

        public delegate void SignalHandler(string signal);
        private StackEntry myCurrentStackEntry = null;
        /// <summary>
        /// False from SetRootTask until the next Tick or TickWithRootCheck. While it is false,
        /// Tick's resume loop stops and a finished root is not popped.
        /// </summary>
        private bool myRootTaskValid = true;
        /// <summary>
        /// Set by SetRootTask and ResetVariables. The next Tick clears the call stack before
        /// anything else, so the new or reset tree starts from its root.
        /// </summary>
        private bool myWillReset = false;

        public TreeRunner(GameEntity entity, WorldEnvironment environment) {
            myEntity = entity;
            myEnvironment = environment;
        }

        public void SetSignalHandler(SignalHandler handler) {
            mySignalDelegate = handler;
        }

        /// <summary>
        /// Only one handler is kept, because SetSignalHandler replaces it. With no handler set, the
        /// signal is dropped.
        /// </summary>
        public void RaiseSignal(string signal) {
            if (mySignalDelegate != null) {
                mySignalDelegate(signal);
            }
        }

        public BehaviorNode GetRootTask() {
            return myRootTask;
        }

        /// <summary>
        /// This can be called from inside a node's Tick. The running Tick stops resuming entries,
        /// and the next Tick clears the stack and starts the new root. A null rootTask is rejected
        /// through Guard.NullArgument.
        /// </summary>
        public void SetRootTask(BehaviorNode rootTask) {
            Guard.NullArgument(rootTask, "rootTask");
            myWillReset = true;
            myRootTask = rootTask;
            myRootTaskValid = false;
        }

        /// <summary>
        /// The new entry becomes current, so a node pushed here and ticked right after reads its
        /// own cleared entry through GetCurrentStackEntry. The callers here push a child and tick
        /// it immediately for that reason.
        /// </summary>
        public void PushNode(BehaviorNode node) {
            StackEntry entry;
            if (myFreeStackEntries.Count == 0) {
                entry = new StackEntry();
            }
            else {
                entry = myFreeStackEntries.Pop();
                entry.Clear();
            }
            entry.node = node;
            myCallStack.Push(entry);
            myCurrentStackEntry = entry;
        }

        /// <summary>
        /// The node argument is not checked: whatever entry is on top is removed. The returned
        /// entry is already back in the free pool, so the next PushNode may clear and reuse it. The
        /// parent's entry becomes current again, which the parent needs before it reads its own
        /// entry further.
        /// </summary>
        public StackEntry PopNode(BehaviorNode node) {
            StackEntry entry = myCallStack.Pop();
            myFreeStackEntries.Push(entry);
            if (myCallStack.Count > 0) {
                myCurrentStackEntry = myCallStack.Peek();
            }
            else {
                myCurrentStackEntry = null;
            }
            return entry;
        }

        public StackEntry GetCurrentStackEntry() {
            return myCurrentStackEntry;
        }

        /// <summary>
        /// Works like Tick, but first marks the root as valid. If a node replaced the root during
        /// this tick, the stack is cleared at once rather than at the next Tick.
        /// </summary>
        public NodeResult TickWithRootCheck() {
            myRootTaskValid = true;
            BehaviorNode previousRoot = myRootTask;
            NodeResult result = Tick();
            if (previousRoot != myRootTask) {
                myCallStack.Clear();
            }
            return result;
        }

        /// <summary>
        /// One step of the tree. If entries remain from earlier ticks, it resumes the top one and
        /// passes each finished result down, stopping as soon as a node is still Running; otherwise
        /// it pushes the root and ticks it fresh. Example with a SequenceNode root whose first
        /// child takes two ticks. Tick 1 pushes the root and the child and returns Running. Tick 2
        /// resumes the child, gets Success, pops it, and ticks the sequence with Success so it
        /// moves on to its second child.
        /// </summary>
        public NodeResult Tick() {
            if (myWillReset) {
                myCallStack.Clear();
                myWillReset = false;
                myRootTaskValid = true;
            }

            NodeResult state = NodeResult.Running;
            // This is captured before the loop. If work was pending when the tick started, the
            // root is not pushed again in this tick even after the stack empties: the tick gives
            // the finished root's result, and the root starts again on the next call.
            bool hasWork = myCallStack.Count > 0;

            while (myCallStack.Count > 0 && myRootTaskValid) {
                myCurrentStackEntry = myCallStack.Peek();
                // state is Running for the first resumed entry, then the result of the entry just
                // removed, so a parent learns its child's outcome here.
                state = myCurrentStackEntry.node.Tick(myEntity, this, state);
                if (state == NodeResult.Running) {
                    return NodeResult.Running;
                }
                // The stack is popped directly rather than through PopNode, so these entries are
                // not added to myFreeStackEntries.
                myCallStack.Pop();
                if (myCallStack.Count > 0) {
                    myCurrentStackEntry = myCallStack.Peek();
                }
                else {
                    myCurrentStackEntry = null;
                }
            }
            if (hasWork) {
                // A stack that is still non-empty here means the loop stopped because the root was
                // replaced mid-tick, so Running is reported.
                return myCallStack.Count == 0 ? state : NodeResult.Running;
            }
            else {
                // Fresh start: only the root is pushed here, and the root pushes its own children.
                PushNode(myRootTask);
                NodeResult rootState = myRootTask.Tick(myEntity, this, NodeResult.Running);
                if (rootState != NodeResult.Running) {
                    // If a node replaced the root during this tick, the entry is left for the next
                    // Tick to clear.
                    if (myRootTaskValid) {
                        PopNode(myRootTask);
                    }
                }
                return rootState;
            }
        }

        public global::a.Agent GetEntity() {
            return myEntity;
        }

        public WorldEnvironment GetEnvironment() {
            return myEnvironment;
        }

        /// <summary>
        /// Clears all variables and also schedules the call stack to be cleared at the next Tick,
        /// so running nodes restart from the root.
        /// </summary>
        public virtual void ResetVariables() {
            myWillReset = true;
            myBoolVariables.Clear();
            myFloatsVariables.Clear();
            myStringsVariables.Clear();
        }

        /// <summary>
        /// Adding a name that is already true, or removing one that is not, has no effect.
        /// </summary>
        public void SetBoolVariable(Str varName, bool value) {
            if (value)
            {
                myBoolVariables.Add(varName);
            }
            else {
                myBoolVariables.Remove(varName);
            }
        }

        public bool GetBoolVariable(Str varName)
        {
            return myBoolVariables.Contains(varName);
        }

        public void SetFloatVariable(Str varName, float value) {
            myFloatsVariables[varName] = value;
        }

        /// <summary>
        /// An unset name gives 0, the default that TryGetValue writes on a miss, so unset and zero
        /// look the same to callers.
        /// </summary>
        public float GetFloatVariable(Str varName)
        {
            float res;
            myFloatsVariables.TryGetValue(varName, out res);
            return res;
        }

        public void SetStringVariable(Str varName, string value)
        {
            myStringsVariables[varName] = value;
        }

        /// <summary>
        /// An unset name gives null.
        /// </summary>
        public string GetStringVariable(Str varName)
        {
            string res;
            myStringsVariables.TryGetValue(varName, out res);
            return res;
        }

    }

}
namespace Agents
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using a;
    using Emotions;
    using D;
    using ni.ai.b3;
    using ni.game.logic;
    using ni.utils.debug;
    using ni.utils.str;
    using UnityEngine;

    /// <summary>
    /// Finishes in one tick with Success and keeps no state.
    /// </summary>
    public class IdleNode : global::Emotions.BehaviorNode
    {
        public IdleNode() : base("IdleNode")
        {
        }

        public override NodeResult Tick(D.GameEntity entity, global::Emotions.TreeRunner runtime, NodeResult state = NodeResult.Running)
        {
            return NodeResult.Success;
        }
    }
}
namespace ControlFlow
{
    using Agents;
    using ni.ai.b3;

    /// <summary>
    /// Runs myCondition, then myThen if the condition returns Success or myElse otherwise. Each is
    /// pushed as a child, so any of them may take several ticks. This node reports Success once the
    /// chosen branch finishes, whatever the branch returned.
    /// </summary>
    public class IfThenElseNode : CompositeNode
    {
        private global::Emotions.BehaviorNode myCondition;
        private global::Emotions.BehaviorNode myThen;
        private global::Emotions.BehaviorNode myElse;

        public IfThenElseNode(global::Emotions.BehaviorNode condition, global::Emotions.BehaviorNode then, global::Emotions.BehaviorNode _else, global::Emotions.BehaviorNode conditionTask = null) : base("IfThenElse")
        {
            myCondition = condition;
            myThen = then;
            myElse = _else;
        }

        /// <summary>
        /// entry.myNode is set to myCondition once the condition has been started, and to the
        /// branch once that starts. That is how a resumed tick tells the condition's result apart
        /// from the result of a finished branch.
        /// </summary>
        public override NodeResult Tick(D.GameEntity entity, global::Emotions.TreeRunner runtime, NodeResult state = NodeResult.Running)
        {
            global::Emotions.TreeRunner.StackEntry entry = runtime.GetCurrentStackEntry();
            // A non-Running result that arrives after a branch was recorded comes from the
            // then/else branch and ends this node.
            if (state != NodeResult.Running && entry.myNode != myCondition)
            {
                return NodeResult.Success;
            }
            // First tick for this entry: the condition is pushed and ticked. myNode is recorded
            // before a Running return, so a resumed tick knows the condition was started.
            if (entry.myNode == null)
            {
                runtime.PushNode(myCondition);
                state = myCondition.Tick(entity, runtime, NodeResult.Running);
                entry.myNode = myCondition;
                if (state == NodeResult.Running)
                {
                    return NodeResult.Running;
                }
                runtime.PopNode(myCondition);
            }
            // Reached with the condition's finished result, either from the block above in this
            // tick or as `state` on a resumed tick. Any result other than Success, including
            // Failure, picks the else branch.
            if (entry.myNode != null)
            {
                entry.myNode = state == NodeResult.Success ? myThen : myElse;
                if (state == NodeResult.Success)
                {
                    runtime.PushNode(myThen);
                    state = myThen.Tick(entity, runtime, NodeResult.Running);
                    if (state == NodeResult.Running)
                    {
                        return NodeResult.Running;
                    }
                    runtime.PopNode(myThen);
                }
                else
                {
                    runtime.PushNode(myElse);
                    state = myElse.Tick(entity, runtime, NodeResult.Running);
                    if (state == NodeResult.Running)
                    {
                        return NodeResult.Running;
                    }
                    runtime.PopNode(myElse);
                }
            }
            return NodeResult.Success;
        }
    }
}
namespace Agents
{
    using ni.utils.str;
    using ni.ai.b3;

    /// <summary>
    /// Holds only the library and key; the work is done by whichever tree the key finds when it is
    /// ticked.
    /// </summary>
    public class LookupNode : global::Emotions.BehaviorNode
    {
        private global::Emotions.ITreeLibrary myLookupTable;
        private Str myKey;

        public LookupNode(global::Emotions.ITreeLibrary lookupTable, Str key) : base("LookupNode")
        {
            myLookupTable = lookupTable;
            myKey = key;
        }

        /// <summary>
        /// The tree is looked up again on every tick, so later registrations take effect. The found
        /// tree is ticked inside this node's entry without a push of its own, with the `state` this
        /// node was given, and an unknown key gives Failure.
        /// </summary>
        public override NodeResult Tick(D.GameEntity entity, global::Emotions.TreeRunner runtime, NodeResult state = NodeResult.Running)
        {
            global::Emotions.BehaviorNode tree = myLookupTable.Find(myKey);
            if (tree != null)
            {
                return tree.Tick(entity, runtime, state);
            }
            return NodeResult.Failure;
        }
    }
}
namespace Agents
{
    using System.Collections.Generic;
    using ni.utils.str;

    /// <summary>
    /// Name-to-tree map used by TreeRegistry, and by LookupNode through ITreeLibrary.
    /// </summary>
    public class TreeLibrary : global::Emotions.ITreeLibrary
    {
        private Dictionary<Str, global::Emotions.BehaviorNode> myBTrees = new Dictionary<Str, global::Emotions.BehaviorNode>();

        /// <summary>
        /// A duplicate name makes Dictionary.Add throw ArgumentException.
        /// </summary>
        public void Register(Str name, global::Emotions.BehaviorNode task)
        {
            myBTrees.Add(name, task);
        }

        /// <summary>
        /// An unknown name gives null, which LookupNode turns into Failure.
        /// </summary>
        public global::Emotions.BehaviorNode Find(Str name)
        {
            global::Emotions.BehaviorNode task = null;
            myBTrees.TryGetValue(name, out task);
            return task;
        }
    }
}
namespace Emotions
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using a;
    using D;
    using ni.ai.b3;
    using ni.game.logic;
    using ni.utils.debug;
    using ni.utils.str;
    using UnityEngine;

    /// <summary>
    /// Base for every tree node. Tick returns Running, Success or Failure, and the name is only
    /// stored and returned by GetName.
    /// </summary>
    public abstract class BehaviorNode
    {
        private readonly string myName;

        protected BehaviorNode(string name)
        {
            myName = name;
        }

        /// <summary>
        /// state is Running when the node starts or is resumed as the top entry. It holds a
        /// finished child's result when the runner resumes this node after removing that child.
        /// Children ticked without a push, as in LookupNode, NegationNode and DelayNode, share the
        /// caller's entry.
        /// </summary>
        public abstract NodeResult Tick(D.GameEntity entity, TreeRunner runtime, NodeResult state = NodeResult.Running);

        public string GetName() { return myName; }
    }
}
namespace Agents
{
    using System.Collections.Generic;
    using Emotions;
    using ni.ai.b3;

    /// <summary>
    /// Child list holder for SelectorNode and SequenceNode, which cache the list into their
    /// StackEntry on first tick, so AddChild and RemoveChild during a run change the list that run
    /// is walking. IfThenElseNode also derives from it but keeps its parts in its own fields.
    /// </summary>
    public abstract class CompositeNode : global::Emotions.BehaviorNode
    {
        private List<global::Emotions.BehaviorNode> myNodes;

        protected CompositeNode(string name) : base(name)
        {
            myNodes = new List<global::Emotions.BehaviorNode>();
        }

        /// <summary>
        /// The array is copied into a new list.
        /// </summary>
        protected CompositeNode(string name, global::Emotions.BehaviorNode[] nodes) : base(name)
        {
            myNodes = new List<global::Emotions.BehaviorNode>(nodes);
        }

        /// <summary>
        /// The caller's list is kept as is, so the caller's later changes to it show up in this
        /// node.
        /// </summary>
        protected CompositeNode(string name, List<global::Emotions.BehaviorNode> nodes) : base(name)
        {
            myNodes = nodes;
        }

        /// <summary>
        /// Returns the live child list, not a copy.
        /// </summary>
        protected List<global::Emotions.BehaviorNode> GetChildren() { return myNodes; }

        public void AddChild(global::Emotions.BehaviorNode node)
        {
            myNodes.Add(node);
        }

        public void RemoveChild(global::Emotions.BehaviorNode node)
        {
            myNodes.Remove(node);
        }
    }

    /// <summary>
    /// Runs myContent until it has finished myCount times, counting in entry.myInt, then reports
    /// Success. The content's result is not checked, so failures count too. Example: count 2 with
    /// content that finishes in one tick. Tick 1 runs the content once, sets myInt to 1 and returns
    /// Running, leaving the repeater on the stack. Tick 2 runs it again, reaches 2 and succeeds.
    /// </summary>
    public class RepeaterNode : global::Emotions.BehaviorNode
    {
        private global::Emotions.BehaviorNode myContent;
        private int myCount;

        public RepeaterNode(global::Emotions.BehaviorNode content, int count) : base("Repeater")
        {
            myContent = content;
            myCount = count;
        }

        public override NodeResult Tick(D.GameEntity entity, global::Emotions.TreeRunner runtime, NodeResult state = NodeResult.Running)
        {
            global::Emotions.TreeRunner.StackEntry entry = runtime.GetCurrentStackEntry();
            // A run that finished on a later tick comes back as `state` and is counted here.
            if (state != NodeResult.Running && ++entry.myInt == myCount)
            {
                return NodeResult.Success;
            }
            // Otherwise the content is pushed again, including on ticks that come back to this
            // node after a run finished.
            runtime.PushNode(myContent);
            NodeResult inner_state = myContent.Tick(entity, runtime, NodeResult.Running);
            // With myCount of -1, the node returns Running right after ticking, without counting
            // or popping the content. The loop has no count limit, and the content's entry stays
            // on top for the runner to resume.
            if (myCount == -1)
            {
                return NodeResult.Running;
            }

            // If the content finished in this same tick, it is counted and its entry is removed.
            // If it is still Running, its entry stays on the stack for the runner to resume.
            if (inner_state != NodeResult.Running)
            {
                entry.myInt++;
                runtime.PopNode(myContent);
            }
            if (entry.myInt == myCount)
            {
                return NodeResult.Success;
            }
            else
            {
                return NodeResult.Running;
            }
        }
    }
}
namespace ControlFlow
{
    using System.Collections.Generic;
    using Emotions;
    using Agents;
    using ni.ai.b3;

    /// <summary>
    /// Tries children in order until one succeeds. It reports Success on the first child Success
    /// and Failure when all children fail or the list is empty. While a child runs, it reports
    /// Running and keeps that child's index in entry.myInt.
    /// </summary>
    public class SelectorNode : CompositeNode
    {
        public SelectorNode(string name) : base(name)
        {
        }

        public SelectorNode(string name, Emotions.BehaviorNode[] nodes) : base(name, nodes)
        {
        }

        public SelectorNode(string name, List<Emotions.BehaviorNode> nodes) : base(name, nodes)
        {
        }

        public override NodeResult Tick(D.GameEntity entity, TreeRunner runtime, NodeResult state = NodeResult.Running)
        {
            TreeRunner.StackEntry entry = runtime.GetCurrentStackEntry();
            // First tick for this entry: cache the child list and start at index 0.
            if (entry.myNodes == null)
            {
                entry.myNodes = GetChildren();
                entry.myInt = 0;
            }

            // node succeeded, we are done
            if (state == NodeResult.Success)
            {
                return NodeResult.Success;
            }
            // node failed, go on
            else if (state == NodeResult.Failure)
            {
                entry.myInt++;
            }

            var nodes = entry.myNodes;
            // Example: children A, B and C, where A fails at once and B runs for a while. Tick 1
            // pushes and pops A, then pushes B and returns Running with myInt at 1. When B later
            // fails, the runner ticks this node with Failure, myInt becomes 2, and the loop starts
            // at C.
            for (var i = entry.myInt; i < nodes.Count; i++)
            {
                entry.myInt = i;
                var node = nodes[i];
                runtime.PushNode(node);
                NodeResult childState = node.Tick(entity, runtime, NodeResult.Running);
                if (childState == NodeResult.Running)
                {
                    return NodeResult.Running;
                }

                // node succeeded, done
                if (childState == NodeResult.Success)
                {
                    runtime.PopNode(node);
                    return NodeResult.Success;
                }

                // node failed, go on if there is one
                runtime.PopNode(node);
            }

            return NodeResult.Failure;
        }
    }
    /// <summary>
    /// Mirror of SelectorNode: runs children in order until one fails. It reports Failure on the
    /// first child Failure and Running while a child runs, keeping that child's index in
    /// entry.myInt.
    /// </summary>
    public class SequenceNode : Agents.CompositeNode
    {
        public SequenceNode(string name) : base(name)
        {
        }

        public SequenceNode(string name, Emotions.BehaviorNode[] nodes) : base(name, nodes)
        {
        }

        public SequenceNode(string name, List<Emotions.BehaviorNode> nodes) : base(name, nodes)
        {
        }

        public override NodeResult Tick(D.GameEntity entity, global::Emotions.TreeRunner runtime, NodeResult state = NodeResult.Running)
        {
            global::Emotions.TreeRunner.StackEntry entry = runtime.GetCurrentStackEntry();
            // First tick for this entry: cache the child list and start at index 0.
            if (entry.myNodes == null)
            {
                entry.myNodes = GetChildren();
                entry.myInt = 0;
            }

            // node failed, we are done
            if (state == NodeResult.Failure)
            {
                return NodeResult.Failure;
            }
            // node succeeded, go on
            else if (state == NodeResult.Success)
            {
                entry.myInt++;
            }

            var nodes = entry.myNodes;
            for (var i = entry.myInt; i < nodes.Count; i++)
            {
                entry.myInt = i;
                var node = nodes[i];
                runtime.PushNode(node);
                NodeResult childState = node.Tick(entity, runtime, NodeResult.Running);
                if (childState == NodeResult.Running)
                {
                    return NodeResult.Running;
                }

                // node failed, done
                if (childState == NodeResult.Failure)
                {
                    runtime.PopNode(node);
                    return NodeResult.Failure;
                }

                // node succeeded, go on if there is one
                runtime.PopNode(node);
            }
            // Reached when every child from myInt on succeeded, or when there were no children.
            return NodeResult.Success;
        }
    }
}
namespace Agents
{
    using Emotions;
    using ni.ai.b3;


    /// <summary>
    /// Wraps an optional content node and reports Success however the content ends; with no content
    /// it succeeds at once.
    /// </summary>
    public class AlwaysSucceedNode : global::Emotions.BehaviorNode
    {
        private global::Emotions.BehaviorNode myContent;

        public AlwaysSucceedNode(global::Emotions.BehaviorNode content = null) : base("AlwaysSuccess")
        {
            myContent = content;
        }

        public override NodeResult Tick(D.GameEntity entity, TreeRunner runtime, NodeResult state = NodeResult.Running)
        {
            // A resumed tick brings the finished content's result, so the content is not started
            // again.
            if (myContent != null && state == NodeResult.Running)
            {
                runtime.PushNode(myContent);
                state = myContent.Tick(entity, runtime, NodeResult.Running);
                if (state == NodeResult.Running)
                {
                    return NodeResult.Running;
                }
                runtime.PopNode(myContent);
            }
            return NodeResult.Success;
        }
    }
}
namespace Agents
{
    using Emotions;
    using ni.ai.b3;
    using ni.game.logic;
    using ni.game.logic.features;
    using ni.utils.str;

    /// <summary>
    /// Succeeds when the entity's descriptor role equals SystemStrings.str_worker. For the role
    /// "hermes", it succeeds only when the blackboard's str_lastWorkedItem value equals the octopus
    /// Str; every other case fails. Components are fetched through entity.a and used without null
    /// checks.
    /// </summary>
    public class CheckRoleNode : global::Emotions.BehaviorNode
    {
        private Str octopus = Str.create("octopus");
        private Str str_hermes = Str.create("hermes");
        public CheckRoleNode() : base("CheckRole")
        {
        }

        public override NodeResult Tick(D.GameEntity entity, global::Emotions.TreeRunner runtime, NodeResult state = NodeResult.Running)
        {
            ni.utils.str.Str role = entity.a<global::e.DescriptorComponent>(global::e.DescriptorComponent.index).myGameObjectDescriptor.getRole();
            if (role == SystemStrings.str_worker)
            {
                return NodeResult.Success;
            }
            else if (role == str_hermes)
            {
                global::e.BlackboardComponent blackboardComponent = entity.a<global::e.BlackboardComponent>(global::e.BlackboardComponent.index);
                if (blackboardComponent.myBlackboard.a(SystemStrings.str_lastWorkedItem))
                {
                    // The value is read with B only after a(...) reports the key, and it is cast
                    // to Str before the comparison.
                    if ((Str)blackboardComponent.myBlackboard.B(SystemStrings.str_lastWorkedItem) == octopus)
                    {
                        return NodeResult.Success;
                    }
                }
            }
            return NodeResult.Failure;
        }
    }


    /// <summary>
    /// Stays Running for the first myCount ticks of its entry, counting in entry.myInt, then
    /// succeeds. With count 3 it returns Running three times, then Success on the fourth tick; a
    /// count of zero or less succeeds at once. Each resumed tick sees the same entry because the
    /// runner resumes the top entry.
    /// </summary>
    public class CounterNode : global::Emotions.BehaviorNode
    {
        private int myCount;

        public CounterNode(int count) : base("Counter")
        {
            myCount = count;
        }

        public override NodeResult Tick(D.GameEntity entity, global::Emotions.TreeRunner runtime, NodeResult state = NodeResult.Running)
        {
            global::Emotions.TreeRunner.StackEntry entry = runtime.GetCurrentStackEntry();
            if (entry.myInt < myCount)
            {
                entry.myInt++;
                return NodeResult.Running;
            }
            return NodeResult.Success;
        }
    }
    /// <summary>
    /// Waits myDelay seconds from its first tick, using the time from global::A.TimeSource.E(true),
    /// then succeeds. An optional condition node can end the wait early. delay_ms 1500 gives a
    /// myDelay of 1.5.
    /// </summary>
    public class DelayNode : global::Emotions.BehaviorNode
    {
        private float myDelay;
        private global::Emotions.BehaviorNode myNode;

        public DelayNode(int delay_ms, global::Emotions.BehaviorNode condition = null) : base("Delay")
        {
            myDelay = delay_ms / 1000f;
            myNode = condition;
        }

        public override NodeResult Tick(D.GameEntity entity, global::Emotions.TreeRunner runtime, NodeResult state = NodeResult.Running)
        {
            // optional condition
            if (myNode != null)
            {
                // The condition is ticked without its own push, so it sees this node's entry and
                // the state this node received. Only Success ends the wait; Failure and Running
                // fall through to the timer.
                NodeResult result = myNode.Tick(entity, runtime, state);
                if (result == NodeResult.Success)
                {
                    return NodeResult.Success;
                }
            }

            global::Emotions.TreeRunner.StackEntry entry = runtime.GetCurrentStackEntry();
            // A zero myFloat, as left by StackEntry.Clear, means no deadline yet. The deadline is
            // set once and kept across resumed ticks.
            if (entry.myFloat == 0)
            {
                entry.myFloat = global::A.TimeSource.E(true) + myDelay;
            }
            if (global::A.TimeSource.E(true) < entry.myFloat)
            {
                return NodeResult.Running;
            }
            else
            {
                return NodeResult.Success;
            }
        }
    }


    /// <summary>
    /// Invokes the callback stored on the blackboard under myTag, once per tick. It always
    /// succeeds, including when there is no blackboard component or no stored value.
    /// </summary>
    public class DoActionsFromBlackboardNode : global::Emotions.BehaviorNode
    {
        private Str myTag;

        public DoActionsFromBlackboardNode(Str tag) : base("DoActionsFromBlackboard")
        {
            myTag = tag;
        }

        public override NodeResult Tick(D.GameEntity entity, global::Emotions.TreeRunner runtime, NodeResult state = NodeResult.Running)
        {
            global::e.BlackboardComponent blackboardComponent = entity.a<global::e.BlackboardComponent>(global::e.BlackboardComponent.index);
            if(blackboardComponent != null)
            {
                // The stored value is cast to global::b.ActionCallback before the null check.
                global::b.ActionCallback callAction = (global::b.ActionCallback)blackboardComponent.myBlackboard.B(myTag);
                if (callAction != null)
                {
                    callAction();
                }
            }
            return NodeResult.Success;
        }
    }


    /// <summary>
    /// Runs the role-specific completed-work feature once, using the blackboard's
    /// str_workingProcess value as its state. str_stopped starts the work, str_workerActionsRunning
    /// means the actions are in progress, and str_workerActionsComplete means they are done. The
    /// node stays Running until the value becomes complete or null.
    /// </summary>
    public class AfterWorkNode : global::Emotions.BehaviorNode
    {
        private static readonly Str str_workerActionsRunning = Str.create("workerActionsRunning");
        public static readonly Str str_workerActionsComplete = Str.create("workerActionsComplete");

        public AfterWorkNode() : base("AfterWork")
        {
        }

        public override NodeResult Tick(D.GameEntity entity, global::Emotions.TreeRunner runtime, NodeResult state = NodeResult.Running)
        {
            global::e.BlackboardComponent blackboardComponent = entity.a<global::e.BlackboardComponent>(global::e.BlackboardComponent.index);
            // Only the stopped value starts the work. Writing str_workerActionsRunning right away
            // keeps later ticks from starting it again.
            if (blackboardComponent.myBlackboard.B(SystemStrings.str_workingProcess) == SystemStrings.str_stopped)
            {
                blackboardComponent.myBlackboard.A(SystemStrings.str_workingProcess, str_workerActionsRunning);
                ActorWorkFeature workActionFeature = entity.a<global::e.WorkComponent>(global::e.WorkComponent.index).myWorkRequest.myActorWorkFeature;
                ni.utils.str.Str role = entity.a<global::e.DescriptorComponent>(global::e.DescriptorComponent.index).myGameObjectDescriptor.getRole();
                FeatureBase feature = workActionFeature.getWorkCompletedWorkerFeature(role);
                if (feature != null)
                {
                    // The delegate marks the work complete when the feature calls it. If doActions
                    // calls it before returning, the check below sees the completed value and the
                    // node succeeds in this same tick.
                    feature.doActions(entity,delegate {
                        blackboardComponent.myBlackboard.A(SystemStrings.str_workingProcess, str_workerActionsComplete);
                    });
                }
                else
                {
                    blackboardComponent.myBlackboard.A(SystemStrings.str_workingProcess, str_workerActionsComplete);
                    return NodeResult.Success;
                }
            }
            // A missing value also counts as finished. Any other value, such as
            // str_workerActionsRunning, keeps the node Running.
            if (blackboardComponent.myBlackboard.B(SystemStrings.str_workingProcess) == null || blackboardComponent.myBlackboard.B(SystemStrings.str_workingProcess) == str_workerActionsComplete)
            {
                return NodeResult.Success;
            }

            return NodeResult.Running;
        }
    }
}
namespace Agents
{
    using Emotions;
    using ni.ai.b3;

    public class EmptyNode : global::Emotions.BehaviorNode
    {
        public EmptyNode() : base("EmptyNode") { }

        public override NodeResult Tick(D.GameEntity entity, global::Emotions.TreeRunner runtime, NodeResult state = NodeResult.Running)
        {
            return NodeResult.Success;
        }
    }
}
namespace Agents
{
    using ni.utils.str;
    using Emotions;
    using ni.ai.b3;

    /// <summary>
    /// Tests a bool variable on the runner; an unset name counts as false and gives Failure.
    /// </summary>
    public class IfBoolVarNode : global::Emotions.BehaviorNode
    {
        private Str myName;

        public IfBoolVarNode(Str name) : base("IfBoolVar")
        {
            myName = name;
        }

        public override NodeResult Tick(D.GameEntity entity, global::Emotions.TreeRunner runtime, NodeResult state = NodeResult.Running)
        {
            if (runtime.GetBoolVariable(myName))
            {
                return NodeResult.Success;
            }
            return NodeResult.Failure;
        }
    }
}
namespace Agents
{
    using System;
    using Emotions;
    using ni.ai.b3;
    using ni.utils.math;
    using UnityEngine;

    /// <summary>
    /// Turns the entity toward DirectionAtUser, 3π/2 radians, by one cameraAngle step of π/8
    /// radians (22.5 degrees) each time myDelay seconds pass. It succeeds once the angle matches.
    /// From angle 0 this takes 12 steps, since 12 × π/8 = 3π/2. Success comes one delay after the
    /// last step, so about 13 delays in all.
    /// </summary>
    public class LookAtUserNode : global::Emotions.BehaviorNode
    {
        private readonly float myDelay;
        private const float cameraAngle = ((float)(22.5 / 180.0 * Math.PI));
        private const float DirectionAtUser = ((float)(3.0 / 2.0 * Math.PI));

        public LookAtUserNode(int delay_ms) : base("LookAtUserNode")
        {
            myDelay = delay_ms / 1000f;
        }


        public override NodeResult Tick(D.GameEntity entity, global::Emotions.TreeRunner runtime, NodeResult state = NodeResult.Running)
        {
            global::Emotions.TreeRunner.StackEntry rtEntry = runtime.GetCurrentStackEntry();
            // A zero myFloat means this is the entry's first tick, so the first deadline is set.
            if (NIMathUtils.zero(rtEntry.myFloat))
            {
                rtEntry.myFloat = global::A.TimeSource.E(true) + myDelay;
            }

            // The node stays Running while the deadline is still ahead; a deadline equal to now
            // also keeps it waiting.
            if ((rtEntry.myFloat) - global::A.TimeSource.E(true) >= 0)
            {
                return NodeResult.Running;
            }
            global::e.OrientationComponent transformComponent = entity.a<global::e.OrientationComponent>(global::e.OrientationComponent.index);
            float angle = transformComponent.C();
            // Negative angles are shifted up by 2π. For example, -π/2 becomes 3π/2, which already
            // matches the target and succeeds.
            if (angle < 0) { angle += (2 * (float)Math.PI); }

            if (NIMathUtils.equal(DirectionAtUser, angle))
            {
                return NodeResult.Success;
            }
            // Steps toward the target from whichever side the angle is on, clamped so a step never
            // passes the target.
            if (DirectionAtUser - angle > 0)
            {
                angle += cameraAngle;
                if (angle > DirectionAtUser)
                {
                    angle = DirectionAtUser;
                }
            }
            else
            {
                angle -= cameraAngle;
                if (angle < DirectionAtUser)
                {
                    angle = DirectionAtUser;
                }
            }

            // Writes the new angle and restarts the delay, so the next step waits a full myDelay.
            transformComponent.A(angle);
            rtEntry.myFloat = global::A.TimeSource.E(true) + myDelay;
            return NodeResult.Running;
        }
    }
}
namespace Agents
{
    using Emotions;
    using ni.ai.b3;

    /// <summary>
    /// Swaps the Success and Failure results of the wrapped node and passes Running through
    /// unchanged. The wrapped node is ticked without its own push, so it shares this node's entry
    /// and the state this node received.
    /// </summary>
    public class NegationNode : global::Emotions.BehaviorNode
    {
        private global::Emotions.BehaviorNode myNode;
        
        public NegationNode(global::Emotions.BehaviorNode node) : base("NegationDecorator")
        {
            myNode = node;
        }

        public override NodeResult Tick(D.GameEntity entity, global::Emotions.TreeRunner runtime, NodeResult state = NodeResult.Running)
        {
            NodeResult res = myNode.Tick(entity, runtime, state);
            if (res == NodeResult.Success)
            {
                return NodeResult.Failure;
            }
            if (res == NodeResult.Failure)
            {
                return NodeResult.Success;
            }
            return res;
        }
    }
}
