/*
 * Replaces the attached mesh's bounds at Start with a cube of side meshBoundsSize centred on
 * adjustCenter, so the camera frustum culls the mesh less often.
 */
using UnityEngine;

namespace Talmeria.Up
{
	public class IgnoreFrustumCulling : UpBehaviour
	{
		public Vector3 adjustCenter = Vector3.zero;
		public float meshBoundsSize = 500.0f;
		
		void Start()
		{
			Mesh mesh = GetComponent<MeshFilter>().mesh;
			mesh.bounds = new Bounds(adjustCenter, Vector3.one * meshBoundsSize);
		}
	}
}
