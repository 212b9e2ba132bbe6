// Stand-in for the game's own types (namespaces a, A, b, D, e) under the names the code gives
// them, written from their callers in src/: an entity with indexed components, its components,
// the game clock and the game's exception and callback types. The game itself is not here.
using System.Collections.Generic;
using ni.utils.str;

namespace a{
public class Agent{
}

public class ConfigurationException:System.Exception{
	public ConfigurationException(string message):base(message){
	}
}
}

namespace A{
public static class TimeSource{
	private static readonly System.DateTime ourStart=System.Diagnostics.Process.GetCurrentProcess().StartTime.ToUniversalTime();

	/// <summary>
	/// The game time in seconds; here the seconds since the process started.
	/// </summary>
	public static float E(bool p){
		return (float)(System.DateTime.UtcNow-ourStart).TotalSeconds;
	}
}
}

namespace b{
public delegate void ActionCallback();
}

namespace D{
public class GameEntity:global::a.Agent{
	private readonly Dictionary<int,object> myComponents=new Dictionary<int,object>();

	/// <summary>
	/// The component stored at index, or null when the entity has none there.
	/// </summary>
	public T a<T>(int index) where T:class{
		object component;
		myComponents.TryGetValue(index,out component);
		return component as T;
	}

	public void AddComponent(int index,object component){
		myComponents[index]=component;
	}
}
}

namespace e{
public class GameObjectDescriptor{
	private readonly Str myRole;

	public GameObjectDescriptor(Str role){
		myRole=role;
	}

	public Str getRole(){
		return myRole;
	}
}

public class DescriptorComponent{
	public static readonly int index=0;
	public GameObjectDescriptor myGameObjectDescriptor;
}

public class Blackboard{
	private readonly Dictionary<Str,object> myValues=new Dictionary<Str,object>();

	/// <summary>
	/// Whether a value is stored under key.
	/// </summary>
	public bool a(Str key){
		return myValues.ContainsKey(key);
	}

	/// <summary>
	/// The value stored under key, or null.
	/// </summary>
	public object B(Str key){
		object value;
		myValues.TryGetValue(key,out value);
		return value;
	}

	/// <summary>
	/// Stores value under key.
	/// </summary>
	public void A(Str key,object value){
		myValues[key]=value;
	}
}

public class BlackboardComponent{
	public static readonly int index=1;
	public readonly Blackboard myBlackboard=new Blackboard();
}

public class WorkRequest{
	public global::ni.game.logic.features.ActorWorkFeature myActorWorkFeature;
}

public class WorkComponent{
	public static readonly int index=2;
	public WorkRequest myWorkRequest;
}

public class OrientationComponent{
	public static readonly int index=3;
	private float myHeading;

	/// <summary>
	/// The heading in radians.
	/// </summary>
	public float C(){
		return myHeading;
	}

	/// <summary>
	/// Sets the heading in radians.
	/// </summary>
	public void A(float heading){
		myHeading=heading;
	}
}
}
