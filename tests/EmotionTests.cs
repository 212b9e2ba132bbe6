/*
 * Checks the emotion model through the lines its appraisal writes to the console. Logged captures
 * those lines and Pad pulls their numbers out, which are then compared with a tolerance. One event
 * is appraised through the manager's queue and another through a direct ProcessEvent.
 * Serialization round trips, the eight mood octants, PAD vector arithmetic and the event's
 * consequence lists are checked as well. The expected vectors in the comments are an emotion's
 * base PAD multiplied by the ratings involved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Agents;
using Emotions;
using ni.ai.emotions;
using ni.serialization;
using ni.utils.str;
using Xunit;

namespace Tests{
public class EmotionTests{
	private static EmotionAgent Agent(string json){
		return EmotionAgent.Deserialize(new JsonSerializer(json));
	}

	/// <summary>
	/// The lines that the appraisal logs while action runs.
	/// </summary>
	private static List<string> Logged(Action action){
		// Console.Out is process-wide, so it is restored in finally even when the action throws.
		TextWriter console=Console.Out;
		StringWriter log=new StringWriter();
		Console.SetOut(log);
		try{
			action();
		}finally{
			Console.SetOut(console);
		}
		// Blank lines are dropped, so an action that logs nothing yields an empty list.
		return log.ToString().Split(Environment.NewLine,StringSplitOptions.RemoveEmptyEntries).ToList();
	}

	private static double[] Pad(string line){
		// Takes each number after an equals sign, minus signs and exponents such as E-05 included,
		// and parses it with the invariant culture so a period is read as the decimal point in
		// every locale.
		return Regex.Matches(line,@"=(-?[\d.E-]+)").Select(m=>double.Parse(m.Groups[1].Value,System.Globalization.CultureInfo.InvariantCulture)).ToArray();
	}

	[Fact]
	public void WitnessAppraisesAQueuedEventOnce(){
		// Her ratings of hit and hurt, her .5 liking for bob and her .25 for the villagers faction
		// give the vectors checked below.
		EmotionAgent alice=Agent("{\"id\":\"alice\",\"faction\":\"villagers\",\"personality\":{\"a\":1},"+
			"\"actions\":[{\"tag\":\"hit\",\"praiseworthiness\":-0.4}],\"consequences\":[{\"tag\":\"hurt\",\"desirability\":-0.5}],"+
			"\"relations\":[{\"tag\":\"bob\",\"l\":0.5},{\"tag\":\"villagers\",\"l\":0.25}]}");
		EmotionAgent bob=Agent("{\"id\":\"bob\",\"personality\":{}}");
		EmotionManager manager=new EmotionManager();
		manager.AddAgent(alice);
		manager.AddAgent(bob);
		// Bob is the source of hit and alice its target; only alice queues it.
		EmotionEvent hit=new EmotionEvent(Str.create("hit"),bob,alice);
		hit.AddConsequence(Str.create("hurt"));
		alice.QueueEvent(hit);

		List<string> lines=Logged(()=>manager.update(.02f,.02f));

		// Reproach (-.3,-.1,.4) scaled by -.4 and by the liking .5 for bob.
		Assert.Contains("actionEmotion = Reproach",lines);
		Assert.Equal(new[]{.06,.02,-.08},Pad(lines.Single(l=>l.StartsWith("vecAction"))),new Tolerance());
		// Liked target (.25 by faction), undesirable: Pity (-.4,-.2,-.5) scaled by .5 and .25.
		Assert.Contains("emotion = Pity",lines);
		Assert.Equal(new[]{-.05,-.025,-.0625},Pad(lines.Single(l=>l.StartsWith("vecConsequence"))),new Tolerance());
		// Blended by atan(tan+tan) into the baseline of agreeableness 1, (.59,.30,-.32).
		Assert.Equal(new[]{.593605,.296013,-.419561},Pad(lines.Single(l=>l.StartsWith("mood = PAD"))),new Tolerance());
		Assert.Contains("mood = Dependent",lines);
		// The first update empties the queue, so a second one logs nothing.
		Assert.Empty(Logged(()=>manager.update(.02f,.02f)));
	}

	[Fact]
	public void OwnActionReadsEachSourceConsequence(){
		EmotionAgent bob=Agent("{\"id\":\"bob\",\"personality\":{},\"actions\":[{\"tag\":\"help\",\"praiseworthiness\":0.5}],"+
			"\"consequences\":[{\"tag\":\"fame\",\"desirability\":0.6},{\"tag\":\"tired\",\"desirability\":-0.3}]}");
		EmotionAgent carl=Agent("{\"id\":\"carl\",\"personality\":{}}");
		EmotionEvent help=new EmotionEvent(Str.create("help"),bob,carl);
		help.AddConsequence(Str.create("gift"));
		foreach(string tag in new[]{"fame","tired","unknown"}){
			help.AddSourceConsequence(Str.create(tag));
		}

		// ProcessEvent appraises at once, with no manager or queue.
		List<string> lines=Logged(()=>bob.ProcessEvent(help));

		Assert.Contains("actionEmotion = Pride",lines);
		// There is one emotion line per source consequence, in order. The unknown tag reads 0 and
		// still gives Joy. The event's gift consequence adds no line here.
		Assert.Equal(new[]{"emotion = Joy","emotion = Distress","emotion = Joy"},lines.Where(l=>l.StartsWith("emotion")));
		// Joy (.4,.2,.1) weighted by the praiseworthiness .5.
		Assert.Equal(new[]{.2,.1,.05},Pad(lines.First(l=>l.StartsWith("vecConsequence"))),new Tolerance());
	}

	[Fact]
	public void SerializedAgentReadsBack(){
		EmotionAgent agent=Agent("{\"id\":\"dora\",\"race\":\"elf\",\"faction\":\"woods\",\"personality\":{\"o\":0.1,\"c\":0.2,\"e\":0.3,\"a\":0.4,\"n\":0.5},"+
			"\"actions\":[{\"tag\":\"hit\",\"praiseworthiness\":-0.5}],\"relations\":[{\"tag\":\"bob\",\"l\":0.5}],\"consequences\":[{\"tag\":\"hurt\",\"desirability\":-0.25}]}");
		JsonSerializer saved=new JsonSerializer();
		agent.serialize(saved);

		// Assert.Same holds because equal text always yields the same interned Str.
		EmotionAgent loaded=Agent(saved.ToString());

		Assert.Same(Str.create("dora"),loaded.GetId());
		Assert.Same(Str.create("elf"),loaded.GetRace());
		Assert.Same(Str.create("woods"),loaded.GetFaction());
		// Relation fields missing from the input are written as 0.
		Assert.Contains("\"actions\":[{\"tag\":\"hit\",\"praiseworthiness\":-0.5}],\"relations\":[{\"tag\":\"bob\",\"l\":0.5,\"d\":0,\"f\":0,\"s\":0,\"t\":0}],"+
			"\"consequences\":[{\"tag\":\"hurt\",\"desirability\":-0.25}]",saved.ToString());
		JsonSerializer resaved=new JsonSerializer();
		loaded.serialize(resaved);
		// Writing the loaded agent again gives identical text, so the key order survives a round
		// trip.
		Assert.Equal(saved.ToString(),resaved.ToString());
		Personality p=loaded.GetPersonality();
		Assert.Equal(new[]{.1,.2,.3,.4,.5},new[]{p.GetOpenness(),p.GetConscientiousness(),p.GetExtroversion(),p.GetAgreeableness(),p.GetNeuroticism()},new Tolerance());
		Relationship relation=new Relationship();
		relation.SetLiking(.1f);
		relation.SetDominance(.2f);
		relation.SetFamiliarity(.3f);
		relation.SetSolidarity(.4f);
		relation.SetLastContactTime(5f);
		JsonSerializer savedRelation=new JsonSerializer();
		relation.serialize(savedRelation);
		Relationship read=new Relationship();
		read.unSerialize(new JsonSerializer(savedRelation.ToString()));
		// These values are compared exactly, without Tolerance, so each float must come back from
		// the JSON text unchanged.
		Assert.Equal(new[]{.1f,.2f,.3f,.4f,5f},new[]{read.GetLiking(),read.GetDominance(),read.GetFamiliarity(),read.GetSolidarity(),read.GetLastContactTime()});
	}

	[Fact]
	public void MoodClassifierNamesEachOctant(){
		Assert.Equal(MoodTypeEnum.Neutral,MoodClassifier.Classify(new PadVector()));
		MoodTypeEnum[] expected={MoodTypeEnum.Exuberant,MoodTypeEnum.Dependent,MoodTypeEnum.Relaxed,MoodTypeEnum.Docile,
			MoodTypeEnum.Hostile,MoodTypeEnum.Anxious,MoodTypeEnum.Disdainful,MoodTypeEnum.Bored};
		for(int i=0;i<8;i++){
			// Bit 4 of i flips pleasure, bit 2 arousal and bit 1 dominance. So i=0 is all positive
			// and i=7 all negative, in the order of expected.
			PadVector p=new PadVector((i&4)==0?.3:-.3,(i&2)==0?.2:-.2,(i&1)==0?.1:-.1);
			Assert.Equal(expected[i],MoodClassifier.Classify(p));
		}
		// Zero counts as non-negative.
		Assert.Equal(MoodTypeEnum.Exuberant,MoodClassifier.Classify(new PadVector(0,0,.1)));
	}

	[Fact]
	public void PadMathRules(){
		PadVector half=new PadVector(.5,.5,-.5);
		// The expected values fit 2/PI*atan(tan(a*PI/2)+tan(b*PI/2)) per component. Pleasure gives
		// atan(1+1), arousal gives atan(1+0), which is .5, and dominance gives atan(-1+1), which
		// is 0.
		PadVector blend=half.Blend(new PadVector(.5,0,.5),null);
		Assert.Equal(new[]{2/Math.PI*Math.Atan(2),.5,0},new[]{blend.GetPleasure(),blend.GetArousal(),blend.GetDominance()},new Tolerance());
		// Blend leaves the receiver unchanged.
		Assert.Equal(.5,half.GetPleasure());
		// The tanh norm: tanh(PI/2) for a single 1.
		Assert.Equal(Math.Tanh(Math.PI/2),new PadVector(1,0,0).Magnitude(),6);
		Assert.Equal(0,new PadVector().Magnitude());
		// Each component .5 squared is .25, and three of them make .75.
		Assert.Equal(.75,half.DistanceSquared(new PadVector(0,0,0)),6);

		// Pleasure, arousal and dominance of a personality with every trait at 1.
		PadVector baseline=new Personality(1,1,1,1,1).FillBaselineEmotion();
		Assert.Equal(new[]{.99,1.02,.70},new[]{baseline.GetPleasure(),baseline.GetArousal(),baseline.GetDominance()},new Tolerance());
		// Joy's influence (1,0,1,0,0) dotted with the traits.
		Assert.Equal(.9,EmotionCategory.Joy.InfluenceSimilarity(new Personality(.5,.2,.4,.1,.3)),6);
	}

	[Fact]
	public void EventKeepsConsequencesPastTwo(){
		// The constructor accepts a null source and a null target.
		EmotionEvent e=new EmotionEvent(Str.create("give"),null,null);
		foreach(string tag in new[]{"a","b","c","d"}){
			e.AddConsequence(Str.create(tag));
		}
		// All four are kept, in the order they were added.
		Assert.Equal(4,e.GetConsequenceCount());
		Assert.Same(Str.create("b"),e.GetConsequence(1));
		Assert.Same(Str.create("d"),e.GetConsequence(3));
		// Source consequences are a separate list; with none added, index 2 is out of range.
		Assert.Throws<IndexOutOfRangeException>(()=>e.GetSourceConsequence(2));
	}

	/// <summary>
	/// Absolute tolerance of 1e-5 for the array comparisons.
	/// </summary>
	private class Tolerance:IEqualityComparer<double>{
		public bool Equals(double a,double b){
			return Math.Abs(a-b)<1e-5;
		}

		public int GetHashCode(double value){
			// Every value hashes the same, because values within tolerance of each other must have
			// equal hashes.
			return 0;
		}
	}
}
}
