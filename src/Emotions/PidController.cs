/*
 * Turns an error vector into a correction built from proportional, accumulated and rate-of-change
 * terms.
 */
using UnityEngine;

namespace Emotions{
public class PidController {

	#region Fields
	public float pFactor;
	public float iFactor;
	public float dFactor;

	private Vector3 integral;
	private Vector3 lastError;
	#endregion

	public PidController(float pFactor, float iFactor, float dFactor) {
		this.pFactor = pFactor;
		this.iFactor = iFactor;
		this.dFactor = dFactor;
	}
	
	public Vector3 update(Vector3 currentError, float timeFrame) {
		this.integral += currentError * timeFrame;
		// lastError starts at zero, so the first derivative is currentError/timeFrame; timeFrame
		// must be nonzero.
		Vector3 derivative = (currentError - this.lastError) / timeFrame;
		this.lastError = currentError;
		return currentError * this.pFactor
			+ this.integral * this.iFactor
			+ derivative * this.dFactor;
	}
}
}
