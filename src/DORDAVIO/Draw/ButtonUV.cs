/*
 * Draws one of three image zones on a unit quad according to State. Update rebuilds the mesh only
 * when State differs from oldState, and draw records the state it drew, so nothing more happens
 * until State changes again.
 */
using DORDAVIO.Entity;
using DORDAVIO.Utils;
using UnityEngine;

namespace DORDAVIO.Draw 
{
	public class ButtonUV:MonoBehaviour {

		public Material material;
		public ImageZone normalTexture;
		public ImageZone pressedTexture;
		public ImageZone disableTexture;

		public ButtonStatus State;
		 
		private ButtonStatus oldState;
		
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
			draw(State);		
		}
		
		// Update is called once per frame
		void Update () {
			if(State != oldState){
				// Leaving Disable always ends at Normal, whatever State was set to: setting
				// Pressed on a disabled button draws the normal texture.
				if(oldState == ButtonStatus.Disable)
					State = ButtonStatus.Normal;
				draw(State);	
			}
		}
	
	
		private void draw(ButtonStatus state){
			// A State that matches none of the cases keeps the normal texture.
			ImageZone zone = normalTexture;
			switch(State){
			case ButtonStatus.Normal:
				zone = normalTexture;break;
			case ButtonStatus.Pressed:
				zone = pressedTexture;break;
			case ButtonStatus.Disable:
				zone = disableTexture;break;
			default:
				break;
			}
		
			UVZone uvzone = UvUtils.Instance.getUvZone(zone, material);
			
			Mesh mesh = transform.GetComponent<MeshFilter>().mesh;
			mesh.Clear();
			mesh.vertices = vertices;
			mesh.triangles = triangles;
			mesh.normals = normals;
			mesh.uv = uvzone.getUVPoints();
			oldState = State;
		}
	}
}
