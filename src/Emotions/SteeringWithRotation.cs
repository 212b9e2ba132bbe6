using System.Collections.Generic;
using UnityEngine;

namespace Emotions{

public static class SteeringWithRotation{
	#region 2dPHYSICS

	/// <summary>
	/// Gives the desired rotation.
	/// </summary>
	/// <param name="whichWay">Which way.</param>
	/// <param name="uBody">Body.</param>
	public static void AlignRotation(Vector2 whichWay,Transform uBody,float max){//turns the transform toward the direction
		// A zero direction normalises to zero and fails the check below, so the rotation is left
		// unchanged.
		whichWay.Normalize();
		if(whichWay.sqrMagnitude>.001f){
			// Degrees, which is what Quaternion.Euler and LerpAngle expect.
			float rot_z=Mathf.Atan2(whichWay.y,whichWay.x)*Mathf.Rad2Deg;
			// max is the lerp fraction per call, clamped to 0..1. LerpAngle turns the short way
			// across the 0/360 wrap.
			float theData=Mathf.LerpAngle(uBody.rotation.eulerAngles.z,rot_z,max);
			uBody.rotation=Quaternion.Euler(new Vector3(0f,0f,theData));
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
	/// <param name="x">Tip vector</param>
	/// <param name="y">Target Vector</param>
	/// <param name="max">Max.</param>
	public static Vector3 Seek (Vector3 x,Vector3 y,float max){
		// With -1 radii the stop check never fires and the full acceleration is always returned.
		return Arrive(x,y,-1,-1,max);
	}
	public static Vector3 Arrive (Vector3 x,Vector3 y,float smax,float distance,float acceleration){
		Vector3 direction=y-x;
		// Z is dropped so the acceleration lies in the XY plane.
		direction.z=0;
		float magnitude=direction.magnitude;
		if(magnitude<smax){
			return Vector3.zero;
		}
		// Example: acceleration 10, slow radius 4, target 1 away gives 2.5.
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
			// The force is ad at contact (dist = y+ab) and zero at ac. Example: ad 10, ac 5, radii
			// 1 and 1, dist 2 gives 10.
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
			// Only bodies within avoidDistance count. Each needs a SphereCollider.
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
		Vector3 forward=hitpoint+normal*radio;
		// When position is nearly parallel to the normal, the normal rotated 90 degrees in XY is
		// added to move sideways.
		if(Vector3.Cross(position,normal).magnitude<.005f){
			forward+=new Vector3(-normal.y,normal.x,normal.z);
		}
		return forward;
	}
	public static float GetBoundingRadius(Transform point){
		SphereCollider PSphere=point.GetComponent<SphereCollider>();
		// The largest axis scale times the sphere radius. Example: scale (3,1,1) and radius .5
		// give 1.5.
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
			// Index 0 is the front ray. The first hit in array order ends the sweep.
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
