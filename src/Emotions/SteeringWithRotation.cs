using System.Collections.Generic;
using UnityEngine;

namespace Emotions{

public static class SteeringWithRotation{
	#region 2dPHYSICS

	/// <summary>
	/// Gives the desired rotation.
	/// </summary>
	/// <param name="whichWay">Which way.</param>
	/// <param name="body">Body.</param>
	public static void AlignRotation(Vector2 whichWay,Transform body,float max){//turns the transform toward the direction
		// A zero direction normalises to zero and fails the check below, so the rotation is left
		// unchanged.
		whichWay.Normalize();
		if(whichWay.sqrMagnitude>.001f){
			// Degrees, which is what Quaternion.Euler and LerpAngle expect.
			float rot_z=Mathf.Atan2(whichWay.y,whichWay.x)*Mathf.Rad2Deg;
			// max is the lerp fraction per call, clamped to 0..1. LerpAngle turns the short way
			// across the 0/360 wrap.
			float angle=Mathf.LerpAngle(body.rotation.eulerAngles.z,rot_z,max);
			body.rotation=Quaternion.Euler(new Vector3(0f,0f,angle));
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

	#endregion

	#region 3d physics

	/// <summary>
	/// Seek. Returns the acceleration toward the target
	/// </summary>
	/// <param name="position">Tip vector</param>
	/// <param name="target">Target Vector</param>
	/// <param name="max">Max.</param>
	public static Vector3 Seek (Vector3 position,Vector3 target,float max){
		// With -1 radii the stop check never fires and the full acceleration is always returned.
		return Arrive(position,target,-1,-1,max);
	}
	public static Vector3 Arrive (Vector3 position,Vector3 target,float stopRadius,float distance,float acceleration){
		Vector3 direction=target-position;
		// Z is dropped so the acceleration lies in the XY plane.
		direction.z=0;
		float magnitude=direction.magnitude;
		if(magnitude<stopRadius){
			return Vector3.zero;
		}
		// Example: acceleration 10, slow radius 4, target 1 away gives 2.5.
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
			// The force is maxForce at contact (dist = radius+sourceRadius) and zero at avoidRadius.
			// Example: maxForce 10, avoidRadius 5, radii 1 and 1, dist 2 gives 10.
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
			// Only bodies within avoidDistance count. Each needs a SphereCollider.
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
		Vector3 forward=hitpoint+normal*radio;
		// When position is nearly parallel to the normal, the normal rotated 90 degrees in XY is
		// added to move sideways.
		if(Vector3.Cross(position,normal).magnitude<.005f){
			forward+=new Vector3(-normal.y,normal.x,normal.z);
		}
		return forward;
	}
	public static float GetBoundingRadius(Transform point){
		SphereCollider sphere=point.GetComponent<SphereCollider>();
		// The largest axis scale times the sphere radius. Example: scale (3,1,1) and radius .5
		// give 1.5.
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
			// Index 0 is the front ray. The first hit in array order ends the sweep.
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
	/// <summary>
	/// Takes vector and converts to angle
	/// </summary>
	/// <returns>The rotation.</returns>
	/// <param name="whichWay">Which way.</param>
	public static float GetHeading(Vector3 whichWay){
		return Mathf.Atan2(whichWay.y,whichWay.x);
	}
	/// <summary>
	/// Takes angle and converts to vector
	/// </summary>
	/// <returns>The forward.</returns>
	/// <param name="rotation">Rotation.</param>
	public static Vector3 AngleToDirection(float rotation){
		return new Vector3(Mathf.Cos(rotation),Mathf.Sin(rotation),0f);
	}
}
}
