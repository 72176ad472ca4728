using UnityEngine;
using System;

public static class RandomExtended
{
	#region "Random randomness"
	//note:  Unity's random returns a value based on the system's time-ticks
	//while it is patently random, it's results are strictly linear, no curve.
	//if ten thousand objects call random at once, they all get the same number (on the same frame).

	//provide one random curved value	
	public static int RandomCurve( this UnityEngine.Random rnd, int Rolls, int MaxValue )
	{
		//distribute seed
		UnityEngine.Random.seed = (int)System.DateTime.Now.Ticks + UnityEngine.Random.Range( 0, int.MaxValue );

		// Rolls must be at least 1. With 0, the integer division below throws
		// DivideByZeroException.
		int finalNum = 0;
		for( int index = 0; index < Rolls; ++index )
		{
			finalNum += UnityEngine.Random.Range( 0, MaxValue );
		}
		// Averaging several uniform draws bunches results toward the middle. The int Range
		// excludes MaxValue and the division truncates; e.g. Rolls 2, MaxValue 10, draws 3 and 8
		// give 11 / 2 = 5.
		finalNum /= Rolls;

		return finalNum;
	}

	//as above, but floating point
	public static float RandomCurve( this UnityEngine.Random rnd, int Rolls, float MaxValue )
	{
		//distribute seed
		UnityEngine.Random.seed = (int)System.DateTime.Now.Ticks + UnityEngine.Random.Range( 0, int.MaxValue );
		
		float finalNum = 0.0f;
		for( int index = 0; index < Rolls; ++index )
		{
			finalNum += UnityEngine.Random.Range( 0.0f, MaxValue );
		}
		// Rolls of 0 makes this 0 / 0, which gives NaN.
		finalNum /= Rolls;
		
		return finalNum;
	}

#region "Center Weighted Randomizeration"
	//	note:  For a range of values, this function will do a weighted random to 
	//	favor the center value

	//	This function is NOT for symmetrical numbers... 
	//	Currently, the function is weighted towards the MAX value...

	//	for floats
	public static float RandomCurveWeighted( this UnityEngine.Random rnd, float MinValue, float Center, float MaxValue  )
	{
		//	localize random object 
		UnityEngine.Random rand = new UnityEngine.Random();

		//distribute seed
		UnityEngine.Random.seed = (int)System.DateTime.Now.Ticks + UnityEngine.Random.Range( 0, int.MaxValue );
		
		//number to be always from 0.0 to 1.0;
		float finalNum = RandomCurve( rand, 5, 1.0f );
		// Draws above 0.5 land in [Center, MaxValue] and the rest land in [MinValue, Center]. E.g.
		// Min 0, Center 10, Max 30, draw 0.75: (0.75 - 0.5) * 2 = 0.5, and 0.5 * 20 + 10 = 20.
		float centerVal;
		float center;
		
		//	if we go high
		if( finalNum > 0.5f )
		{
			//	move from 0.5f-1.0f down to 0.0f-0.5f
			finalNum -= 0.5f;
			
			//	center val is always at the center bottom in this algo 
			center 	  = MaxValue - Center;
			centerVal = Center;
		}
		//	if we go low
		else
		{
			//	center is always at the center-top 
			center 		= Center - MinValue;
			centerVal	= MinValue;
		}
		
		//	strengthen signal
		finalNum *= 2.0f;
		
		// put the value back in the original place by multiplication
		finalNum = (finalNum * center) + centerVal;

		//return
		return finalNum;
	}

	//	for ints
	public static int RandomCurveWeighted( this UnityEngine.Random rnd, int MinValue, int Center, int MaxValue  )
	{
		//	recast as a float
		float tempVal = RandomCurveWeighted( rnd, (float)MinValue, (float)Center, (float)MaxValue );
		
		//	recast as an int
		return (int)tempVal;
	}
	
	/*
	 *  it is used as 'centerWeight' chance to be center value.
	 *  0.0f makes it all random
	 *  1.0f all weighted.
	 * */
	public static float RandomCurveWeighted( this UnityEngine.Random rnd, float MinValue, float Center, float MaxValue, float centerWeight )
	{
		// centerWeight is the chance of keeping the weighted value. Otherwise a uniform value in
		// [MinValue, MaxValue] is returned.
		float finalVal = RandomCurveWeighted( rnd, MinValue, Center, MaxValue );

		//escape if 100% centered.
		if( centerWeight == 1.0f )
		{
			return finalVal;
		}
		//	try to beat the odds 
		float randomRange = UnityEngine.Random.Range( MinValue, MaxValue );
		float randomWeight = UnityEngine.Random.Range( 0.0f, 1.0f );
		// Both draws are made before the test, so the random sequence advances the same way
		// whichever branch is taken.
		return randomWeight <= centerWeight ? finalVal : randomRange;
	}

	public static int RandomCurveWeighted( this UnityEngine.Random rnd, int MinValue, int Center, int MaxValue, float centerWeight )
	{
		// The float result is cast to int, which truncates toward zero.
		int finalVal = RandomCurveWeighted( rnd, MinValue, Center, MaxValue );

		//escape if 100% centered.
		if( centerWeight == 1.0f )
		{
			return finalVal;
		}
		
		//	try to beat the odds 
		int randomRange = UnityEngine.Random.Range( MinValue, MaxValue );
		float randomWeight = UnityEngine.Random.Range( 0.0f, 1.0f );
		// The uniform fallback never returns MaxValue, because Unity's int Range excludes its
		// upper bound.
		return randomWeight <= centerWeight ? finalVal : randomRange;
	}
#endregion

	#endregion
}
