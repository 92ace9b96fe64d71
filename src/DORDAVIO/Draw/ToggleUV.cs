using DORDAVIO.Entity;
using DORDAVIO.Utils;
using UnityEngine;

namespace DORDAVIO.Draw
{
	/// <summary>
	/// A quad showing its material's "on" zone or "off" zone; UIRefresh redraws it after TurnOn is set.
	/// </summary>
	public class ToggleUV : MonoBehaviour {

		public Material material;
		public ImageZone onTexture;
		public ImageZone offTexture;

		public bool TurnOn = true;

		Vector3[] vertices = new Vector3[] {
			new Vector3(-0.5f,-0.5f, 0),
			new Vector3(0.5f, 0.5f, 0),
			new Vector3(0.5f,-0.5f, 0),
			new Vector3(-0.5f, 0.5f, 0),
		};
		int[] triangles = new int[]{
			0,1,2, 
			1,0,3
		};
		Vector3[] normals = new Vector3[]{
			Vector3.back, Vector3.back, Vector3.back, Vector3.back
		};

		// Use this for initialization
		void Start () {
			renderer.material = material;
			UIRefresh();
		}

		public void UIRefresh(){
			UVZone uvzone = UvUtils.Instance.getUvZone(TurnOn ? onTexture : offTexture, material);

			Mesh mesh = transform.GetComponent<MeshFilter>().mesh;
			mesh.Clear();
			mesh.vertices = vertices;
			mesh.triangles = triangles;
			mesh.normals = normals;
			mesh.uv = uvzone.getUVPoints();
		}
	}
}
