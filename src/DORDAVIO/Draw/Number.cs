/*
 * Renders an integer as a row of textured cells in one mesh, redrawn once each time redraw is set.
 * draw first builds the row of elements (an optional sign, the digits and half-width group
 * symbols) from right to left. It then scales and places the transform for the chosen alignment,
 * and writes four vertices and two triangles per element, with UVs taken from digitZones.
 */
using DORDAVIO.Entity;
using DORDAVIO.Utils;
using UnityEngine;

namespace DORDAVIO.Draw{
	public class Number : MonoBehaviour {

		private enum DigitType{
			Positive, Negative, Digit, GroupSymbol, DecimalSymbol
		}
		
		/// <summary>
		/// value is read only when type is Digit.
		/// </summary>
		private class DigitElement{
			public int value;
			public DigitType type = DigitType.Digit;
			public DigitElement(int value){
				this.value = value;
			}
			public DigitElement(DigitType type){
				this.type = type;
			}
		}

		public Material material;
		public int value;
		public bool absolateMode = true;
		public Alignment align = Alignment.Center;
		/// <summary>
		/// When above zero, exactly this many digits are drawn: smaller values get leading zeros
		/// and larger ones lose their highest digits.
		/// </summary>
		public int fixLength;
		public Vector2 digitSize;
		public bool groupingMode = false;
		/// <summary>
		/// Indices 0 to 9 hold the digit images, 10 the plus sign, 11 the minus sign and 12 the
		/// group symbol.
		/// </summary>
		public ImageZone[] digitZones;
		
		public bool redraw = false;
		
		/// <summary>
		/// Alignment offsets are added to this, not to the current position, so repeated draws do
		/// not drift.
		/// </summary>
		private Vector3 basePos;
		
		// Use this for initialization
		void Start () {
			basePos = this.transform.position;
			renderer.material = material;
			redraw = true;
		}
		
		// Update is called once per frame
		void Update () {
			if(redraw){
				draw();
				redraw = false;
			}
		}
		
		private void  draw(){
			redraw = false;
			int remaining = Mathf.Abs(value);
			int subLength = fixLength > 0 ? fixLength : remaining.ToString().Length;
			int length = subLength;
			
			int group = 0;
			if(!absolateMode){
				length++;
			}
			if(groupingMode){
				// The separator count is one less than the number of digit triples, rounded up: 3
				// digits give 0, 6 give 1 and 7 give 2.
				if(subLength % 3 == 0)
					group = (subLength - subLength % 3) / 3 - 1;
				else
					group = (subLength - subLength % 3) / 3;
				
				length += group;
			}
			
			DigitElement[] digits = new DigitElement [length];
			
			int j = 0;
			int grp = group;
			// Fills from the last slot backwards, adding a group symbol after every third digit.
			// For 1234567 with grouping, the nine slots read 1,sep,2,3,4,sep,5,6,7; with a sign,
			// slot 0 is left free for it.
			for(int i=1; i<=subLength; i++){
				digits[length - 1 - j] = new DigitElement(remaining % 10);
				remaining = (remaining - remaining % 10) / 10;
				j++;
				if(groupingMode && i % 3 == 0 && grp >0){
					digits[length - 1 - j] = new DigitElement(DigitType.GroupSymbol);
					j++;
					grp--;
				}
			}
			if(!absolateMode){
				if(value >= 0)
					digits[0] = new DigitElement(DigitType.Positive);
				else
					digits[0] = new DigitElement(DigitType.Negative);
			}
			
			// Group symbols count as half a cell. Nine elements with two symbols give 8 cells, so
			// each full cell is 1/8 of the mesh width and all widths add up to exactly 1.
			float realLength = length - group / 2.0f;
			float realUVLength = 1.0f / realLength;
			this.transform.localScale = new Vector3(digitSize.x * realLength , digitSize.y, .01f);
			switch(align){
			case Alignment.Center:
				this.transform.position = basePos;
				break;
			case Alignment.Left:
				// Moves the centre half the width to the right, so the left edge sits at basePos.
				this.transform.position = basePos + new Vector3(digitSize.x * realLength / 2, 0, 0);
				break;
			case Alignment.Right:
				this.transform.position = basePos + new Vector3(-digitSize.x * realLength / 2, 0, 0);
				break;
			}
			
			Vector3[] vertices = new Vector3[4*length];
			Vector2[] uvs = new Vector2[4*length];
			int[] triangles = new int[6*length];
			Vector3[] normals = new Vector3[4*length];
			
			Vector3 aligner = new Vector3(.5f, .5f, 0);
			Vector3 offset = Vector3.zero;
			for(int i=0;i<length; i++){
				float width = realUVLength;
				if(digits[i].type == DigitType.GroupSymbol){
					width /= 2.0f;
				}
				vertices[i*4 + 0] = offset - aligner;
				vertices[i*4 + 1] = offset + new Vector3(width, 1, 0) - aligner;
				vertices[i*4 + 2] = offset + new Vector3(width, 0, 0) - aligner;
				vertices[i*4 + 3] = offset + new Vector3(0, 1, 0) - aligner;
				offset += new Vector3(width, 0, 0);
				
				
				triangles[i*6 + 0] = i*4 + 0;
				triangles[i*6 + 1] = i*4 + 1;
				triangles[i*6 + 2] = i*4 + 2;
				triangles[i*6 + 3] = i*4 + 1;
				triangles[i*6 + 4] = i*4 + 0;
				triangles[i*6 + 5] = i*4 + 3;
				
				normals[i*4 + 0] = Vector3.back;
				normals[i*4 + 1] = Vector3.back;
				normals[i*4 + 2] = Vector3.back;
				normals[i*4 + 3] = Vector3.back;
				Vector2[] digitUvs = new Vector2[4];
				switch(digits[i].type){
				case DigitType.Digit:
					digitUvs = UvUtils.Instance.getUvZone(digitZones[digits[i].value], material).getUVPoints();
					break;
				case DigitType.Positive:
					digitUvs = UvUtils.Instance.getUvZone(digitZones[10], material).getUVPoints();
					break;
				case DigitType.Negative:
					digitUvs = UvUtils.Instance.getUvZone(digitZones[11], material).getUVPoints();
					break;
				case DigitType.GroupSymbol:
					digitUvs = UvUtils.Instance.getUvZone(digitZones[12], material).getUVPoints();
					break;
				default:
					break;
				}
				uvs[i*4 + 0] = digitUvs[0];
				uvs[i*4 + 1] = digitUvs[1];
				uvs[i*4 + 2] = digitUvs[2];
				uvs[i*4 + 3] = digitUvs[3];
			}
			
			Mesh mesh = transform.GetComponent<MeshFilter>().mesh;
			mesh.Clear();
			mesh.vertices = vertices;
			mesh.triangles = triangles;
			mesh.normals = normals;
			mesh.uv = uvs;

		}
	}
}
