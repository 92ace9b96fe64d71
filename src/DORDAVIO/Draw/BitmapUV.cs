/*
 * Shows one region of a material's texture on a unit quad centred on the object. Start assigns the
 * material and builds the mesh, and Update rebuilds it once each time Active is set true, then
 * clears the flag.
 */
using DORDAVIO.Entity;
using DORDAVIO.Utils;
using UnityEngine;

namespace DORDAVIO.Draw
{
	public class BitmapUV : MonoBehaviour {

		public Material material;
		public ImageZone texture;
		public bool Active = false;
		
		// Use this for initialization
		void Start () {
			renderer.material = material;
			draw();	
		}
		
		// Update is called once per frame
		void Update () {
			if(Active){
				draw();
				Active = false;
			}
		}
		
		private void draw(){
			Vector3[] vertices = new Vector3[]{
				new Vector3(-0.5f,-0.5f, 0),
				new Vector3(0.5f, 0.5f, 0),
				new Vector3(0.5f,-0.5f, 0),
				new Vector3(-0.5f, 0.5f, 0),
			};
			// Two triangles share the diagonal from vertex 0 at (-0.5,-0.5) to vertex 1 at
			// (0.5,0.5), and each UV point is applied to the vertex with the same index.
			int[] triangles = new int[]{0,1,2, 1,0,3};
			Vector3[] normals = new Vector3[]{Vector3.back, Vector3.back, Vector3.back, Vector3.back};
			
			UVZone uvZone = UvUtils.Instance.getUvZone(texture, material);
			Mesh mesh = transform.GetComponent<MeshFilter>().mesh;
			mesh.Clear();
			mesh.vertices = vertices;
			mesh.triangles = triangles;
			mesh.normals = normals;
			mesh.uv = uvZone.getUVPoints();
		}
	}
}
