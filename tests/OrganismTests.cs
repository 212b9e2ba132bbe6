/*
 * Checks an organism built from two reservoirs, fluids and flesh, through daily updates, feeding,
 * death and reset. It then checks a reservoir's limit, its depletion and its constructor checks,
 * and a stack of callbacks in which only the top one runs. Elapsed time is passed in seconds, so
 * DAY turns the per-day figures in the comments into seconds.
 */
using System.Collections.Generic;
using Emotions;
using Xunit;

namespace Tests{
public class OrganismTests{
	private const double DAY=24*60*60;

	/// <summary>
	/// A game's organism: fluids 100 with limit 70, flesh 50 with limit 25.
	/// </summary>
	private class Creature:Organism{
		public Creature(){
			SetFluids(new Reservoir(100,.3,.2,.5,1));
			SetFlesh(new Reservoir(50,.5,.01,1,1));
		}
	}

	[Fact]
	public void OrganismLivesFeedsDiesAndResets(){
		Creature creature=new Creature();
		creature.update(DAY);
		// Fluids lose flesh 50 times .2 a day, flesh loses 50 times .01.
		Assert.Equal(90,creature.GetFluidsAmount(),6);
		Assert.Equal(49.5,creature.GetFleshAmount(),6);
		Assert.Equal(.1,creature.GetFluidsDepletion(),6);
		// Fluids at 90 plus 30 would be 120, but they stop at their normal 100. Flesh rises from
		// 49.5 to 49.7.
		creature.AbsorbIntoFluids(30);
		creature.AbsorbIntoFlesh(.2);
		Assert.Equal(100,creature.GetFluidsAmount(),6);
		Assert.Equal(49.7,creature.GetFleshAmount(),6);

		creature.update(3*DAY);
		// 100 - 3*49.7*.2 = 70.18, just above the limit of 70.
		Assert.True(creature.IsAlive());
		// Flesh drains linearly from its amount at the start of the update: 49.7 - 3*.497 =
		// 48.209.
		Assert.Equal(48.209,creature.GetFleshAmount(),6);
		creature.update(DAY);
		// 70.18 - 48.209*.2 = 60.5382 is below the limit; flesh still drains in that update.
		Assert.False(creature.IsAlive());
		Assert.Equal(60.5382,creature.GetFluidsAmount(),6);
		Assert.Equal(48.209*.99,creature.GetFleshAmount(),6);
		// Life time stops at death, and a later update changes neither it nor the fluids.
		Assert.Equal(5*DAY,creature.GetLifeSeconds());
		creature.update(DAY);
		Assert.Equal(5*DAY,creature.GetLifeSeconds());
		Assert.Equal(60.5382,creature.GetFluidsAmount(),6);

		creature.Reset();
		Assert.True(creature.IsAlive());
		Assert.Equal(0,creature.GetLifeSeconds());
		// After Reset both reservoirs are full again: 100 + 50.
		Assert.Equal(150,creature.GetTotalAmount());
		Assert.Equal(100,creature.GetFluidsNormal());
	}

	[Fact]
	public void ReservoirRules(){
		Reservoir reservoir=new Reservoir(100,.3,2,1,.5);
		Assert.Equal(70,reservoir.GetLimit(),6);
		Assert.Equal(1/DAY,reservoir.GetRateInSeconds(),12);
		// 25 of 100 gives a depletion of .25. Depletion accumulates, so another 100 gives 1.25,
		// beyond the whole amount.
		reservoir.update(25,1);
		Assert.Equal(.25,reservoir.GetDepletionFraction(),6);
		reservoir.update(100,1);
		Assert.Equal(1.25,reservoir.GetDepletionFraction(),6);
		// The constructor rejects a zero first argument, a second argument of 1 and a zero third
		// argument.
		Assert.Throws<a.ConfigurationException>(()=>new Reservoir(0,.3,2,1,.5));
		Assert.Throws<a.ConfigurationException>(()=>new Reservoir(100,1,2,1,.5));
		Assert.Throws<a.ConfigurationException>(()=>new Reservoir(100,.3,0,1,.5));
	}

	[Fact]
	public void CallbackStackRunsTheTop(){
		CallbackStack stack=new CallbackStack();
		List<string> ran=new List<string>();
		CallbackStack.UpdateCallback walk=()=>ran.Add("walk");
		CallbackStack.UpdateCallback run=()=>ran.Add("run");
		// Update on an empty stack runs nothing.
		stack.update();
		stack.Push(walk);
		stack.Push(walk);
		// This runs walk once, because the second Push of walk added nothing.
		stack.update();
		stack.Push(run);
		stack.update();
		stack.Replace(walk);
		stack.update();
		// Replace pops run, and pushing walk over walk is ignored.
		Assert.Equal(new[]{"walk","run","walk"},ran);
		Assert.Same(walk,stack.Pop());
		Assert.Null(stack.Peek());
	}
}
}
