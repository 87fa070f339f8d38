/*
 * Static helpers for game objects and math: showing or hiding renderers, getting or adding a
 * component, turning a rotation matrix into a quaternion, and an elastic ease-out curve.
 */
using System.Linq;
using UnityEngine;

public static class LittleMarket_Helper
{
	public static bool DEBUG =false;
	public static void SetVisible(this GameObject go, bool bVisible)
	{
		Renderer[] renderers = go.GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in renderers)
			renderer.enabled = bVisible;
		
		if (go.GetComponent<Renderer>() != null)
			go.GetComponent<Renderer>().enabled = bVisible;		
	}
	
	public static T GetRequiredComponent<T>(this GameObject go) where T: Component
	{
		T component = go.GetComponent<T>();
		
		if (component == null)
			component = go.AddComponent<T>();
		
		return component;
	}
	
	public static Quaternion QuaternionFromMatrix(Matrix4x4 m) {
    Quaternion q = new Quaternion();
    // Each component's magnitude comes from the matrix diagonal, and Max(0, ...) keeps rounding
    // from giving a negative square root. For the identity matrix, w is 1 and x, y and z are 0.
    q.w = Mathf.Sqrt( Mathf.Max( 0, 1 + m[0,0] + m[1,1] + m[2,2] ) ) / 2; 
    q.x = Mathf.Sqrt( Mathf.Max( 0, 1 + m[0,0] - m[1,1] - m[2,2] ) ) / 2; 
    q.y = Mathf.Sqrt( Mathf.Max( 0, 1 - m[0,0] + m[1,1] - m[2,2] ) ) / 2; 
    q.z = Mathf.Sqrt( Mathf.Max( 0, 1 - m[0,0] - m[1,1] + m[2,2] ) ) / 2; 
    q.x *= Mathf.Sign( q.x * ( m[2,1] - m[1,2] ) );
    q.y *= Mathf.Sign( q.y * ( m[0,2] - m[2,0] ) );
    q.z *= Mathf.Sign( q.z * ( m[1,0] - m[0,1] ) );
    return q;
}

	public static float ElasticeaseOut(float t,float b,float c, float d, float a, float p)// t: current time, b: beginning value, c: change in value, d: duration
	{

		// t is divided by d here, so from then on t is a 0..1 fraction, and t equal to d returns
		// b+c exactly.
		if (t==0) return b;  if ((t/=d)==1) return b+c;
		if (p==0) p=d*.3f;
		float s=0;
		// An amplitude of 0, or one below |c|, is replaced by c with a phase shift of p/4.
		if (a==0 || a < Mathf.Abs(c)) { a=c; s=p/4; }
		else s = p/(2*Mathf.PI) * Mathf.Asin (c/a);

		return (a*Mathf.Pow(2,-10*t) * Mathf.Sin( (t*d-s)*(2*Mathf.PI)/p ) + c + b);
		
		
	}
	
	public static void DebugTrace( string debugString )
	{
		return ;
	}
}
