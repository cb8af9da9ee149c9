using UnityEngine;

namespace Talmeria.Up {
public static class Util
{
	// Picks a zero-based index with the chance of its weight; the weights need not sum to 100,
	// and an index whose weight is 0 is never picked.
	public static int RandomSwitch( float[] weights )
	{
		float total = 0f;
		foreach( float w in weights )
			total += w;

		float pick = Random.Range( 0f, total );
		int last = 0;
		for( int i = 0; i < weights.Length; ++i ) {
			if( weights[i] <= 0f )
				continue;
			if( pick < weights[i] )
				return i;
			pick -= weights[i];
			last = i;
		}
		return last;
	}

	public static bool Same( float a, float b )
	{
		return Mathf.Approximately( a, b );
	}

	public static bool Same( Vector3 a, Vector3 b )
	{
		return a == b;
	}

	// Moves cur toward goal by step, without passing it.
	public static float FloatIncrease( float cur, float goal, float step )
	{
		if( Mathf.Abs( goal - cur ) <= step )
			return goal;
		return cur + Mathf.Sign( goal - cur ) * step;
	}

	// Searches every descendant by name, depth first.
	public static Transform FindChild( Transform parent, string name )
	{
		for( int i = 0; i < parent.childCount; ++i ) {
			Transform child = parent.GetChild( i );
			if( child.name == name )
				return child;
			Transform found = FindChild( child, name );
			if( null != found )
				return found;
		}
		return null;
	}

	// The point distance away from origin along dir turned by angle degrees about the up axis.
	public static Vector3 GetPosition( Vector3 origin, Vector3 dir, float distance, float angle )
	{
		return origin + Quaternion.AngleAxis( angle, Vector3.up ) * dir * distance;
	}
}
} // namespace Talmeria.Up
