using UnityEngine;

namespace Emotions{
public class WanderTargetSteering{

	private Vector3 myWanderTarget;
	private float myWanderRadius=1.2f;
	private float myWanderDistance=2f;
	private float myWanderJitter=40f;

	public WanderTargetSteering(float radius,float distance,float jitter){
		myWanderRadius=radius;
		myWanderDistance=distance;
		myWanderJitter=jitter;
	}
	/// <summary>
	/// Until this is called the target starts at the origin.
	/// </summary>
	public void PickRandomTarget(){///set the random target
		float theta=Random.value*2*Mathf.PI;
		myWanderTarget=new Vector3(myWanderRadius*Mathf.Cos(theta),myWanderRadius*Mathf.Sin(theta),0f);
	}
	public Vector3 WanderTarget(Vector3 position,Vector3 velocity,float deltaTime){
		// The jitter scales with frame time, so 40 at .02 s moves the target up to .8 on each
		// axis.
		float jitter=myWanderJitter*deltaTime;//adds a little bit of random movement
		myWanderTarget+=new Vector3((Random.Range(-1f,1f))*jitter,(Random.Range(-1f,1f))*jitter,0f);
		// Normalising and rescaling pulls the jittered target back onto the circle.
		myWanderTarget.Normalize();
		myWanderTarget*=myWanderRadius;///reset the target to being on the circle
		// Velocity is not normalised, so the circle sits farther ahead at higher speed.
		return position+(velocity*myWanderDistance)+(myWanderTarget);
	}
}
}
