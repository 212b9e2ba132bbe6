/*
 * Checks the steering helpers of SteeringBehaviors and SteeringWithRotation, which must agree
 * wherever both are called. The checks cover arrive and seek speeds, repulsion from nearby bodies
 * and ray sweeps against sphere colliders. They also cover rotation toward a direction, stepping a
 * value toward a target, heading conversions, wander points and a PID controller. Body puts a
 * sphere collider and a rigidbody on a new transform, so every body it makes takes part in all
 * later ray casts.
 */
using System;
using System.Collections.Generic;
using Emotions;
using UnityEngine;
using Xunit;

namespace Tests{
/// <summary>
/// One class, because sphere colliders take part in every ray cast and Time.deltaTime is shared.
/// </summary>
public class SteeringTests{
	private static Rigidbody Body(Vector3 position,float radius,Vector3 scale){
		Transform transform=new Transform();
		transform.position=position;
		transform.localScale=scale;
		// The collider joins the physics list when it is constructed. Setting its radius
		// afterwards still takes effect, because Raycast reads the radius on every call.
		transform.AddComponent<SphereCollider>().radius=radius;
		return transform.AddComponent<Rigidbody>();
	}

	private static void Near(Vector3 expected,Vector3 actual){
		Assert.True((expected-actual).magnitude<1e-4f,"expected ("+expected.x+","+expected.y+","+expected.z+") but was ("+actual.x+","+actual.y+","+actual.z+")");
	}

	[Fact]
	public void ArriveAtTargetAndRepelFromNeighbours(){
		Vector3 body=new Vector3(0,0,0);
		// The z offset of 5 is dropped and the full 10 is returned. At 2 away, inside 4, the speed
		// scales to 10*2/4 = 5. At .5 away, inside 1, it is zero.
		Near(new Vector3(10,0,0),SteeringBehaviors.Arrive(body,new Vector3(10,0,5),1,4,10));
		Near(new Vector3(0,5,0),SteeringBehaviors.Arrive(body,new Vector3(0,2,0),1,4,10));
		Near(Vector3.zero,SteeringBehaviors.Arrive(body,new Vector3(.5f,0,0),1,4,10));
		// Seek gives the full 10 however close the target is.
		Near(new Vector3(0,10,0),SteeringBehaviors.Seek(body,new Vector3(0,.1f,0),10));

		// Radius .5 at scale 2 bounds to 1, so at distance 2 the pair touches: full force.
		List<Rigidbody> neighbours=new List<Rigidbody>{
			Body(new Vector3(2,0,0),.5f,new Vector3(2,1,1)),Body(new Vector3(0,-3.5f,0),1,new Vector3(1,1,1)),Body(new Vector3(0,8,0),1,new Vector3(1,1,1))};
		// The second at 3.5 of avoid 5: 10*1.5/3 = 5. The third is out of reach.
		Near(new Vector3(-10,5,0),SteeringBehaviors.RepelFromNeighbors(body,1,neighbours,5,10));
		// Both classes must produce the same push.
		Near(new Vector3(-10,5,0),SteeringWithRotation.RepelFromNeighbors(body,1,neighbours,5,10));
	}

	[Fact]
	public void SweepRaysHitsSpheresWithinTheAntennae(){
		// At height 100 the rays stay clear of the spheres other tests leave near the origin,
		// which stay in the physics list.
		Vector3 origin=new Vector3(0,100,0);
		Body(new Vector3(5,100,0),1,new Vector3(1,1,1));
		Body(new Vector3(0,103,0),1,new Vector3(1,1,1));
		Vector3[] front={new Vector3(2,0,0)};
		Vector3[] side={new Vector3(-1,0,0),new Vector3(0,1,0)};
		RaycastHit hit;

		Assert.True(SteeringBehaviors.SweepRays(origin,front,10,1,out hit));
		// The sphere at x 5 with radius 1 is entered at x 4, and the normal points back along the
		// ray.
		Near(new Vector3(4,100,0),hit.point);
		Near(new Vector3(-1,0,0),hit.normal);
		// With 3 and 10 in place of 10 and 1, the same ray misses.
		Assert.False(SteeringBehaviors.SweepRays(origin,front,3,10,out hit));
		Assert.True(SteeringWithRotation.SweepRays(origin,side,1,3,out hit));
		// The upward ray enters the sphere centred at y 103 one unit below its centre.
		Near(new Vector3(0,102,0),hit.point);
		Assert.False(SteeringWithRotation.SweepRays(origin,side,10,1.5f,out hit));

		Assert.True(SteeringBehaviors.SweepRays(origin,front,10,1,out hit));
		// This is the hit point (4,100,0) moved 2 along the normal (-1,0,0).
		Near(new Vector3(2,100,0),SteeringBehaviors.RepelFromHit(origin,hit,2));
		// A position along the normal also moves sideways, by the normal turned 90 degrees.
		Near(new Vector3(2,99,0),SteeringWithRotation.PredictPosition(new Vector3(-3,0,0),hit.point,hit.normal,2));
	}

	[Fact]
	public void RotationRules(){
		Transform transform=new Transform();
		transform.rotation=Quaternion.Euler(new Vector3(0,0,350));
		SteeringWithRotation.AlignRotation(new Vector2(Mathf.Cos(30/Mathf.Rad2Deg),Mathf.Sin(30/Mathf.Rad2Deg)),transform,.5f);
		// From 350 the short way to 30 is 40 degrees. Half of that gives 370, reported as 10.
		Assert.Equal(10,transform.rotation.eulerAngles.z,3);
		SteeringWithRotation.AlignRotation(new Vector2(1,-1),transform,.5f);
		// (1,-1) points at 315. From 10 the short way is -55, and half of it gives -17.5, reported
		// as 342.5.
		Assert.Equal(342.5f,transform.rotation.eulerAngles.z,3);
		SteeringWithRotation.AlignRotation(new Vector2(0,0),transform,.5f);
		// A zero direction leaves the rotation as it was.
		Assert.Equal(342.5f,transform.rotation.eulerAngles.z,3);

		foreach(Func<float,float,float,float,float> approach in new Func<float,float,float,float,float>[]{SteeringBehaviors.ApproachValue,SteeringWithRotation.ApproachValue}){
			// Both helpers move at most 3 toward the target without passing it, and cap the result
			// at 8: 0 goes to 3, 0 to 2, 5 to 2 and 7 to 8.
			Assert.Equal(3,approach(0,10,8,3));
			Assert.Equal(2,approach(0,2,8,3));
			Assert.Equal(2,approach(5,1,8,3));
			Assert.Equal(8,approach(7,10,8,3));
		}

		// Headings and directions convert back and forth in radians; (0,3,0) has heading PI/2.
		Assert.Equal(1.2f,SteeringBehaviors.GetHeading(SteeringBehaviors.AngleToDirection(1.2f)),5);
		Assert.Equal(-2f,SteeringWithRotation.GetHeading(SteeringWithRotation.AngleToDirection(-2f)),5);
		Assert.Equal(Mathf.PI/2,SteeringBehaviors.GetHeading(new Vector3(0,3,0)),5);

		// Time.deltaTime is a static field, so this value stays set for the tests that run later.
		Time.deltaTime=.5f;
		Rigidbody body=new Transform().AddComponent<Rigidbody>();
		SteeringBehaviors.ApplyTorque(new Vector2(0,0),body,1);
		Near(Vector3.zero,body.angularVelocity);
		// A zero direction adds no torque; (3,4), of length 5, gives 5 about z.
		SteeringBehaviors.ApplyTorque(new Vector2(3,4),body,1);
		Near(new Vector3(0,0,5),body.angularVelocity);
	}

	[Fact]
	public void WanderPointsLieOnTheCircleAhead(){
		Vector3 position=new Vector3(1,1,0);
		WanderSteering wander=new WanderSteering(2,3,.5f);
		WanderTargetSteering target=new WanderTargetSteering(1.5f,2,40);
		target.PickRandomTarget();
		for(int i=0;i<5;i++){
			// Every call must give a point 2 from (1,4,0), which lies 3 ahead of (1,1,0) along
			// heading PI/2. Every target must lie 1.5 from (3,1,0), which lies 2 ahead along
			// (1,0,0).
			Assert.Equal(2,(wander.Wander(position,Mathf.PI/2)-new Vector3(1,4,0)).magnitude,4);
			Assert.Equal(1.5f,(target.WanderTarget(position,new Vector3(1,0,0),.02f)-new Vector3(3,1,0)).magnitude,4);
		}
	}

	[Fact]
	public void PidSumsItsTerms(){
		// The integral and the previous error carry over from one update to the next, so the
		// second result depends on the first.
		PidController pid=new PidController(2,.5f,.1f);
		// 2*1 + .5*(1*.5) + .1*(1/.5)
		Near(new Vector3(2.45f,0,0),pid.update(new Vector3(1,0,0),.5f));
		// 2*3 + .5*(.5+3*.5) + .1*((3-1)/.5)
		Near(new Vector3(7.4f,0,0),pid.update(new Vector3(3,0,0),.5f));
	}
}
}
