using UnityEngine;
using ni.utils.math;

namespace Emotions{
public class WanderSteering{
	private float myWanderOrientation=0f;
	private float myWanderOffset=1.5f;
	private float myWanderRadius=4f;
	private float myWanderRate=.4f;

	public WanderSteering(float radius,float distance,float jitter,float orientation=0f){
		myWanderRadius=radius;
		myWanderOrientation=orientation;
		myWanderOffset=distance;
		myWanderRate=jitter;
	}

	/// <summary>
	/// Movement in a random direction.
	/// </summary>
	/// <param name="position">Position.</param>
	/// <param name="rotation">Current rotation.</param>
	public Vector3 Wander(Vector3 position,float rotation){
		// The offset is a random walk, so it keeps drifting from its own previous value.
		myWanderOrientation+=NIMathUtils.randomBinomial()*myWanderRate;//drifts the wander orientation randomly
		float targetOrientation=myWanderOrientation+rotation;//wander orientation relative to the current rotation
		// The circle centre is myWanderOffset ahead along the heading in radians. The target is
		// myWanderRadius out from it at the drifted angle.
		return position+(SteeringWithRotation.AngleToDirection(rotation)*myWanderOffset)+(SteeringWithRotation.AngleToDirection(targetOrientation)*myWanderRadius);
	}
}
}
