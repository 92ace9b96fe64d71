using DORDAVIO.Entity;
using DORDAVIO.Utils;
using UnityEngine;

namespace DORDAVIO.Draw
{
	public class SlideFrameByFrame : MonoBehaviour {
		public Material material;
		public ImageZone[] frames;
		public float fps = 24.0f;
		public bool loop = true;
		
		private float _prevStepTime;
		private int _currentFrame;
		
		//Input pa umiddelbar behov af animation:
		private bool _redraw = true;
		/// <summary>
		/// Write-only; setting true lets the next Update call draw once, when a frame period has passed since
		/// the last step. Set it every frame to play the frames.
		/// </summary>
		public bool Redraw {
			set {
				_redraw = value;
			}
		}
		
		// Use this for initialization
		void Start () {
			this.renderer.material = material;
			this._redraw = true;
			
			this._prevStepTime = Time.time;
		}
		
		// Update is called once per frame
		void Update () {
			// A frame is drawn only while _redraw is set. Otherwise the frame index returns to 0,
			// so the next requested draw starts from the first frame.
			if(this._redraw){
				this.draw();
				this._redraw = false;
				return;
			}
			else{
				this._prevStepTime = Time.time;
				this._currentFrame = 0;
			}
		}
		
		private void draw(){
			float diffTime = Time.time - this._prevStepTime;
			// No mesh change until one frame period, about 0.0417 s at 24 fps, has passed since the
			// last step.
			if(diffTime < 1.0f / this.fps){
				return;
			}
			// The step time moves on by one period, so the time beyond it counts toward the next step.
			this._prevStepTime += 1.0f / this.fps;
			
			// With loop set, the index wraps back to 0 after the last frame.
			if(this.loop && this._currentFrame >= this.frames.Length){
				this._currentFrame = 0;
			}
			// Without loop, the last frame stays once the index has passed it.
			if(this._currentFrame >= this.frames.Length)
				return;
			
			this.draw(this.frames[this._currentFrame]);
			
			this._currentFrame++;
		}
		
		private void draw(ImageZone frame){
			Vector3[] vertices = new Vector3[]{
				new Vector3(-0.5f,-0.5f, 0),
				new Vector3(0.5f, 0.5f, 0),
				new Vector3(0.5f,-0.5f, 0),
				new Vector3(-0.5f, 0.5f, 0),
			};
			int[] triangles = new int[]{0,1,2, 1,0,3};
			Vector3[] normals = new Vector3[]{Vector3.back, Vector3.back, Vector3.back, Vector3.back};
			
			UVZone uvZone = UvUtils.Instance.getUvZone(frame, material);
			Mesh mesh = transform.GetComponent<MeshFilter>().mesh;
			mesh.Clear();
			mesh.vertices = vertices;
			mesh.triangles = triangles;
			mesh.normals = normals;
			mesh.uv = uvZone.getUVPoints();
		}
	}
}
