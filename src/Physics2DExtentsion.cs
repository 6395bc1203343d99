/*
 * Raycasts in 2D and draws the ray in the Scene view for three seconds.
 */
using UnityEngine;

public static class Physics2DExtentsion {

	private const float RAY_DISPLAY_TIME = 3.0f;
	
	public static RaycastHit2D RaycastAndDraw(Vector2 origin, Vector2 direction, float maxDistance) {
		
		RaycastHit2D ray = Physics2D.Raycast( origin, direction, maxDistance );
		// Blue stops at the hit point; green spans the full distance on a miss.
		if( ray.collider ) {
			Debug.DrawRay( origin, ray.point - origin, Color.blue, RAY_DISPLAY_TIME );
		} else {
			Debug.DrawRay( origin, direction * maxDistance, Color.green, RAY_DISPLAY_TIME );
		}
		
		return ray;
	}
}
