// Stand-in for the Unity engine's scene and physics (UnityEngine): transforms with components,
// rigidbodies and sphere colliders, and a ray cast against those spheres. No engine is here.
using System.Collections.Generic;

namespace UnityEngine{
public class Component{
	public Transform transform;
}

public class Transform{
	public Vector3 position;
	public Quaternion rotation;
	public Vector3 localScale=new Vector3(1,1,1);
	private readonly List<Component> myComponents=new List<Component>();

	public T AddComponent<T>() where T:Component,new(){
		T component=new T();
		component.transform=this;
		myComponents.Add(component);
		return component;
	}

	/// <summary>
	/// The first component of type T added to this transform, or null.
	/// </summary>
	public T GetComponent<T>() where T:Component{
		foreach(Component component in myComponents){
			if(component is T){
				return (T)component;
			}
		}
		return null;
	}
}

public class Rigidbody:Component{
	public Vector3 angularVelocity;

	public Vector3 position{
		get{ return transform.position; }
		set{ transform.position=value; }
	}

	public void AddTorque(Vector3 torque){
		angularVelocity+=torque;
	}
}

/// <summary>
/// Every sphere collider made takes part in Physics.Raycast once it is on a transform.
/// </summary>
public class SphereCollider:Component{
	public float radius=.5f;

	public SphereCollider(){
		lock(Physics.ourColliders){
			Physics.ourColliders.Add(this);
		}
	}
}

public struct RaycastHit{
	public Vector3 point;
	public Vector3 normal;
}

public static class Physics{
	internal static readonly List<SphereCollider> ourColliders=new List<SphereCollider>();

	/// <summary>
	/// Finds the nearest point within maxDistance where the ray enters a sphere collider (centre
	/// its transform's position, radius times the largest scale). A ray that starts inside a
	/// sphere does not hit it.
	/// </summary>
	public static bool Raycast(Vector3 origin,Vector3 direction,out RaycastHit hitInfo,float maxDistance){
		hitInfo=new RaycastHit();
		direction.Normalize();
		bool hit=false;
		lock(ourColliders){
			foreach(SphereCollider collider in ourColliders){
				Transform t=collider.transform;
				if(t==null){
					continue;
				}
				float radius=collider.radius*Mathf.Max(t.localScale.x,t.localScale.y,t.localScale.z);
				Vector3 toCentre=t.position-origin;
				float along=Dot(toCentre,direction);
				float offAxisSqr=Dot(toCentre,toCentre)-along*along;
				if(offAxisSqr>radius*radius){
					continue;
				}
				float distance=along-(float)System.Math.Sqrt(radius*radius-offAxisSqr);
				if(distance<0||distance>maxDistance){
					continue;
				}
				maxDistance=distance;
				hit=true;
				hitInfo.point=origin+direction*distance;
				hitInfo.normal=hitInfo.point-t.position;
				hitInfo.normal.Normalize();
			}
		}
		return hit;
	}

	private static float Dot(Vector3 a,Vector3 b){
		return a.x*b.x+a.y*b.y+a.z*b.z;
	}
}
}
