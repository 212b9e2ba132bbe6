using System.Collections.Generic;
using UnityEngine;

namespace Emotions{

public static class SteeringBehaviors{

	#region 2DPHYSICS

	/// <summary>
	/// Spins the body with a torque when the direction is not zero
	/// </summary>
	public static void ApplyTorque(Vector2 direction,Rigidbody body,float max){
		// The direction only gates whether torque is applied. Its length below .001 squared after
		// normalising means a zero input.
		direction.Normalize();
		if(direction.sqrMagnitude>.001f){ // if the direction is too small then don't apply torque
			// The torque is multiplied by the frame time, so the spin added per call stays the
			// same at any frame rate.
			body.AddTorque(new Vector3(0,0,10)*Time.deltaTime);	// add torque to spin the body
		}
	}

	/// <summary>
	/// Moves a value toward a target (limited to max) by at most step.
	/// </summary>
	/// <param name="current">Current value.</param>
	/// <param name="target">Target value.</param>
	/// <param name="max">Max target.</param>
	/// <param name="step">Max step.</param>
	public static float ApproachValue(float current,float target,float max,float step){
		if(target>max){
			target=max;
		}
		// A rise or a fall is limited by step. Example: current 0, target 10, max 8, step 3 gives 3.
		float delta=target-current;
		if(delta>step){
			delta=step;
			current+=delta;
		}else if(delta<-step){
			current-=step;
		}else{
			current=target;
		}
		return current;
	}

	/// <summary>
	/// Seek. Returns the acceleration toward the target
	/// </summary>
	/// <param name="position">Tip vector</param>
	/// <param name="target">Target Vector</param>
	/// <param name="max">Max.</param>
	public static Vector3 Seek(Vector3 position,Vector3 target,float max){
		// Passing -1 for both radii means the stop check never fires and every distance counts as
		// outside the slow radius, so the full acceleration is always returned.
		return Arrive(position,target,-1,-1,max);
	}
	/// <summary>
	/// Returns the XY acceleration toward target. It is zero within stopRadius and scales down
	/// linearly inside distance. Example: acceleration 10, distance 4, target 2 away gives 5.
	/// </summary>
	public static Vector3 Arrive(Vector3 position,Vector3 target,float stopRadius,float distance,float acceleration){
		Vector3 direction=target-position;
		// Z is dropped so the steering stays in the XY plane.
		direction.z=0;
		float magnitude=direction.magnitude;
		if(magnitude<stopRadius){
			return Vector3.zero;
		}
		float finalAcceleration=(magnitude>distance?acceleration:(acceleration*(magnitude/distance)));
		direction.Normalize();
		direction*=finalAcceleration;
		return direction;
	}

	/// <summary>
	/// Returns the force that pushes position away from source
	/// </summary>
	/// <returns>The avoidance force.</returns>
	/// <param name="position">The position.</param>
	/// <param name="radius">The own radius.</param>
	/// <param name="source">The source of danger.</param>
	/// <param name="sourceRadius">The radius of the source.</param>
	/// <param name="avoidRadius">The avoidance radius.</param>
	/// <param name="maxForce">The max force.</param>
	public static Vector3 RepelFrom(Vector3 position,float radius,Vector3 source,float sourceRadius,float avoidRadius,float maxForce){
		Vector3 away=position-source;//getting distance as vectors in 3d
		float dist=away.magnitude;//getting actual float distance
		if(dist<avoidRadius){///if within the avoidance radius
			// The force is maxForce where the two radii touch (dist = radius+sourceRadius) and falls to
			// zero at avoidRadius. Example: maxForce 10, avoidRadius 5, radii 1 and 1, dist 3.5 gives
			// 10*1.5/3 = 5.
			float force=maxForce*(avoidRadius-dist)/(avoidRadius-radius-sourceRadius);///scales the avoidance force
			away.Normalize();///normalizes vector
			return away*force;///multiplies direction of velocity by value above and returns max force to avoid this source of danger
		}
		return Vector3.zero;///else return no avoidance
	}
	/// <summary>
	/// Returns the force to avoid the bodies of the list.
	/// </summary>
	/// <returns>The sum of the avoidance forces.</returns>
	/// <param name="position">The position.</param>
	/// <param name="agentRadius">The own radius.</param>
	public static Vector3 RepelFromNeighbors(Vector3 position,float agentRadius,ICollection<Rigidbody> list,float avoidDistance,float maxForce){
		Vector3 sum=Vector3.zero;
		foreach(Rigidbody body in list){
			// Only bodies closer than avoidDistance push. Each one must carry a SphereCollider for
			// GetBoundingRadius.
			if((position-body.position).magnitude<avoidDistance){
				sum+=RepelFrom(position,agentRadius,body.position,GetBoundingRadius(body.transform),avoidDistance,maxForce);
			}
		}
		return sum;
	}

	public static Vector3 RepelFromHit(Vector3 position,RaycastHit hit,float radio){
		return PredictPosition(position,hit.point,hit.normal,radio);
	}

	public static Vector3 PredictPosition(Vector3 position,Vector3 hitpoint,Vector3 normal,float radio){
		// The point is set radio units off the surface along the hit normal.
		Vector3 forward=hitpoint+normal*radio;
		// When position is nearly parallel to the normal, the normal rotated 90 degrees in XY is
		// added so the point moves sideways.
		if(Vector3.Cross(position,normal).magnitude<.005f){
			forward+=new Vector3(-normal.y,normal.x,normal.z);
		}
		return forward;
	}

	public static float GetBoundingRadius(Transform point){
		SphereCollider sphere=point.GetComponent<SphereCollider>();
		// The collider radius is scaled by the largest local axis scale. Example: scale (1,2,1)
		// and radius .5 give 1.
		return Mathf.Max(new float[] {point.localScale.x, point.localScale.y, point.localScale.z})*sphere.radius;
	}

	/// <summary>
	/// Raycast from the specified position along the directions.
	/// </summary>
	/// <param name="position">Position.</param>
	/// <param name="directions">Directions.</param>
	/// <param name="antennaeF">Antennae front.</param>
	/// <param name="antennae">Antennae.</param>
	public static bool SweepRays(Vector3 position,Vector3[] directions,float antennaeF,float antennae,out RaycastHit hit){
		hit=new RaycastHit();
		bool found=false;
		for(int i=0;i<directions.Length;i++){
			
			// The first direction uses the front length and the others use antennae. The loop
			// stops at the first hit, so hit belongs to the earliest direction in the array.
			float length=i==0?antennaeF:antennae;
			Debug.DrawLine(position,position+directions[i]*length);
			if(Physics.Raycast(position,directions[i],out hit,length)){
				found=true;
				break;
			}
		}
		return found;
	}

	#endregion

	public static float GetHeading(Vector3 whichWay){
		// Radians, counterclockwise from +X in the XY plane, in the range -PI..PI.
		return Mathf.Atan2(whichWay.y,whichWay.x);
	}

	public static Vector3 AngleToDirection(float rotation){
		// Inverse of GetHeading; the result is unit length.
		return new Vector3(Mathf.Cos(rotation),Mathf.Sin(rotation),0f);
	}
}
}
