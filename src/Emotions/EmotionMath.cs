using System;

namespace Emotions{
/// <summary>
/// Normalization.
/// </summary>
public static class EmotionMath{

	/// <summary>
	/// Normaliza un valor en respecto a si, de 0 a 1
	/// </summary>
	/// <returns>The zero to one.</returns>
	/// <param name="x">The x coordinate.</param>
	public static double TanhSquared(double x){
		// Squared tanh is even, 0 at 0 and below 1. Example: x = 1 gives tanh(PI/2) = .917,
		// squared .84.
		double y=Math.Tanh(x*Math.PI/2);
		return y*y;
	}

	/// <summary>
	/// Norma de los valores normalizados
	/// </summary>
	/// <returns>The norm.</returns>
	/// <param name="values">Values.</param>
	public static double TanhNorm(params double[] values){
		// The result runs from 0 up to below sqrt(n) for n values, so it is below 1.73 for a PAD
		// vector.
		double res=0.0;
		for(int i=0;i<values.Length;i++){
			res+=TanhSquared(values[i]);
		}
		return Math.Sqrt(res);
	}
}
}
