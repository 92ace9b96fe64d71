using UnityEngine;

namespace DORDAVIO.Entity
{
	/// <summary>
	/// A zone in UV space. Its points follow the corner order of every quad in the library:
	/// bottom-left, top-right, bottom-right, top-left.
	/// </summary>
	public class UVZone {

		private Vector2[] points;

		public UVZone(Vector2 bottomLeftPosition, float width, float height) {
			points = new Vector2[]{
				bottomLeftPosition,
				bottomLeftPosition + new Vector2(width, height),
				bottomLeftPosition + new Vector2(width, 0),
				bottomLeftPosition + new Vector2(0, height),
			};
		}

		public Vector2[] getUVPoints() {
			return (Vector2[])points.Clone();
		}

		public Vector2 getUVPoint(int idx) {
			return points[idx];
		}
	}
}
