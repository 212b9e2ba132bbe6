using System.Collections.Generic;
using UnityEngine;

namespace Emotions{

public static class SteeringBehaviors{

	#region 2DPHYSICS

	/// <summary>
	/// Spins Y with a torque when the direction X is not zero
	/// </summary>
	public static void ApplyTorque(Vector2 x,Rigidbody y,float max){
		// The direction only gates whether torque is applied. Its length below .001 squared after
		// normalising means a zero input.
		x.Normalize();
		if(x.sqrMagnitude>.001f){ // if the direction is too small then don't apply torque
			// The torque is multiplied by the frame time, so the spin added per call stays the
			// same at any frame rate.
			y.AddTorque(new Vector3(0,0,10)*Time.deltaTime);	// add torque to spin the body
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
	/// <param name="x">Tip vector</param>
	/// <param name="y">Target Vector</param>
	/// <param name="max">Max.</param>
	public static Vector3 Seek(Vector3 x,Vector3 y,float max){
		// Passing -1 for both radii means the stop check never fires and every distance counts as
		// outside the slow radius, so the full acceleration is always returned.
		return Arrive(x,y,-1,-1,max);
	}
	/// <summary>
	/// Returns the XY acceleration toward y. It is zero within smax and scales down linearly inside
	/// distance. Example: acceleration 10, distance 4, target 2 away gives 5.
	/// </summary>
	public static Vector3 Arrive(Vector3 x,Vector3 y,float smax,float distance,float acceleration){
		Vector3 direction=y-x;
		// Z is dropped so the steering stays in the XY plane.
		direction.z=0;
		float magnitude=direction.magnitude;
		if(magnitude<smax){
			return Vector3.zero;
		}
		float finaleaceleration=(magnitude>distance?acceleration:(acceleration*(magnitude/distance)));
		direction.Normalize();
		direction*=finaleaceleration;
		return direction;
	}

	/// <summary>
	/// Returns the force that pushes X away from AA
	/// </summary>
	/// <returns>The avoidance force.</returns>
	/// <param name="x">The position.</param>
	/// <param name="y">The own radius.</param>
	/// <param name="aa">The source of danger.</param>
	/// <param name="ab">The radius of the source.</param>
	/// <param name="ac">The avoidance radius.</param>
	/// <param name="ad">The max force.</param>
	public static Vector3 RepelFrom(Vector3 x,float y,Vector3 aa,float ab,float ac,float ad){
		Vector3 ae=x-aa;//getting distance as vectors in 3d
		float dist=ae.magnitude;//getting actual float distance
		if(dist<ac){///if within the avoidance radius
			// The force is ad where the two radii touch (dist = y+ab) and falls to zero at ac.
			// Example: ad 10, ac 5, radii 1 and 1, dist 3.5 gives 10*1.5/3 = 5.
			float num=ad*(ac-dist)/(ac-y-ab);///scales the avoidance force
			ae.Normalize();///normalizes vector
			return ae*num;///multiplies direction of velocity by value above and returns max force to avoid this source of danger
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
		Vector3 ab=Vector3.zero;
		foreach(Rigidbody des in list){
			// Only bodies closer than avoidDistance push. Each one must carry a SphereCollider for
			// GetBoundingRadius.
			if((position-des.position).magnitude<avoidDistance){
				ab+=RepelFrom(position,agentRadius,des.position,GetBoundingRadius(des.transform),avoidDistance,maxForce);
			}
		}
		return ab;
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
		SphereCollider PSphere=point.GetComponent<SphereCollider>();
		// The collider radius is scaled by the largest local axis scale. Example: scale (1,2,1)
		// and radius .5 give 1.
		return Mathf.Max(new float[] {point.localScale.x, point.localScale.y, point.localScale.z})*PSphere.radius;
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
		bool treu=false;
		for(int i=0;i<directions.Length;i++){
			
			// The first direction uses the front length and the others use antennae. The loop
			// stops at the first hit, so hit belongs to the earliest direction in the array.
			float tlen=i==0?antennaeF:antennae;
			Debug.DrawLine(position,position+directions[i]*tlen);
			if(Physics.Raycast(position,directions[i],out hit,tlen)){
				treu=true;
				break;
			}
		}
		return treu;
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
