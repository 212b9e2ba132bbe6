// Stand-in for the game's logic layer (ni.game.logic), written from its callers in src/: the
// shared strings, the world handed to a tree runner, and the work features of a role.
using System.Collections.Generic;
using ni.utils.str;

namespace ni.game.logic{
public static class SystemStrings{
	public static readonly Str str_worker=Str.create("worker");
	public static readonly Str str_lastWorkedItem=Str.create("lastWorkedItem");
	public static readonly Str str_workingProcess=Str.create("workingProcess");
	public static readonly Str str_stopped=Str.create("stopped");
}

public class WorldEnvironment{
}
}

namespace ni.game.logic.features{
public class FeatureBase{
	private readonly System.Action<D.GameEntity> myAction;

	public FeatureBase(System.Action<D.GameEntity> action){
		myAction=action;
	}

	/// <summary>
	/// Runs the feature's action on the entity, then calls done.
	/// </summary>
	public void doActions(D.GameEntity entity,System.Action done){
		myAction(entity);
		done();
	}
}

public class ActorWorkFeature{
	private readonly Dictionary<Str,FeatureBase> myWorkCompletedWorkerFeatures=new Dictionary<Str,FeatureBase>();

	public void setWorkCompletedWorkerFeature(Str role,FeatureBase feature){
		myWorkCompletedWorkerFeatures[role]=feature;
	}

	/// <summary>
	/// The features run when a worker of this role completes its work, or null.
	/// </summary>
	public FeatureBase getWorkCompletedWorkerFeature(Str role){
		FeatureBase feature;
		myWorkCompletedWorkerFeatures.TryGetValue(role,out feature);
		return feature;
	}
}
}
