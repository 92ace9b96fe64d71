using UnityEngine;

namespace DORDAVIO.Entity
{
	/// <summary>
	/// A pixel rectangle of a texture atlas, counted from the texture's top-left corner.
	/// </summary>
	[System.Serializable]
	public class ImageZone {

		public Vector2 topLeftPosition;
		public int width;
		public int height;

		public ImageZone(int x, int y, int width, int height) : this(new Vector2(x, y), width, height) {
		}

		public ImageZone(Vector2 topLeftPosition, int width, int height) {
			this.topLeftPosition = topLeftPosition;
			this.width = width;
			this.height = height;
		}
	}
}
