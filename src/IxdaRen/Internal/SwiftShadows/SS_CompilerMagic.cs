/*
 * Supplies small Unity helpers for the shadow code: wrappers for GameObject activation, a ray
 * struct, and a plane struct that can intersect rays.
 */
using IxdaRen.SwiftShadows;
using UnityEngine;

namespace IxdaRen.Internal.SwiftShadows
{
	public static class SS_Extensions
	{
		public static void SetActive(GameObject go, bool active)
		{
			go.SetActive(active);
		}

		public static bool IsActiveInHierarchy(GameObject gameObject)
		{
			return gameObject.activeInHierarchy;
		}
	}

	public struct SS_Ray
	{
		public Vector3 origin;

		public Vector3 direction;

		public SS_Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct SS_Plane
	{
		private Vector3 _normal;

		private float _distance;

		public void SetNormalAndPosition(Vector3 normal, Vector3 point)
		{
			this._normal = normal;
			this._distance = -Vector3.Dot(normal, point);
		}

		/// <summary>
		/// Solves for the distance along the ray to the plane. For example, with normal (0,1,0)
		/// through the origin, a ray from (0,5,0) heading (0,-1,0) gives enter 5 and returns true.
		/// Near-parallel rays return false with enter 0, and hits behind the origin return false.
		/// </summary>
		public bool Raycast(ref SS_Ray ray, out float enter)
		{
			float dot = Vector3.Dot(ray.direction, this._normal);
			float num = -Vector3.Dot(ray.origin, this._normal) - this._distance;
			
			if (dot < 1e-05f && dot > -1e-05f)
			{
				enter = 0f;
				return false;
			}
			
			enter = num / dot;
			return enter > 0f;
		}
	}

	public class RecompiledMarker {}
} 
