/*
 * Tiles one image zone across a unit quad, uvTiling times along each axis, as one mesh of separate
 * cells. Rows run bottom to top and columns left to right, so a fractional tiling leaves a
 * narrower last column and a shorter top row. These get a proportionally smaller image zone. Start
 * sets Active so that the first Update builds the mesh; later redraws need Active to be set again.
 */
using UnityEngine;
using DORDAVIO.Entity;
using DORDAVIO.Utils;

public class PatternUV: MonoBehaviour
{
	public Material TextureMaterial;
	public ImageZone imgZone = new ImageZone(0,0,128,128);
	public Vector2 uvTiling = new Vector2(1f,1f);
	public bool Active = false;
	
	// Use this for initialization
	void Start ()
	{
		renderer.material = TextureMaterial;
		Active = true;
	}

	// Update is called once per frame
	void Update ()
	{
		if(Active){
			draw();
			Active = false;
		}
	}
	
	private void draw(){
		Vector3 aligner = new Vector3(.5f, .5f, 0);
		// Rounds the tiling up to whole cells: 2.5 gives 3, and 2 gives 2.
		int patternWidth = (int)uvTiling.x < uvTiling.x ? (int)uvTiling.x + 1 : (int)uvTiling.x;
		int patternHeight = (int)uvTiling.y < uvTiling.y ? (int)uvTiling.y + 1 : (int)uvTiling.y;
		
		float unitWidth = 1f / uvTiling.x;
		float unitHeight = 1f / uvTiling.y;
		
		Vector3[] vertices = new Vector3 [ patternWidth * patternHeight * 4 ];
		Vector2[] uvs = new Vector2[ patternWidth * patternHeight * 4 ];
		int[] triangles = new int [ patternWidth * patternHeight * 6 ];
		Vector3[] normals = new Vector3 [ patternWidth * patternHeight * 4 ];
		
		// Full cells reuse this UV zone; only the reduced edge cells ask for another.
		UVZone uvTempBase = UvUtils.Instance.getUvZone( imgZone, TextureMaterial );
		
		for ( int i = 0; i < patternHeight; i++ ){
			for ( int j = 0; j < patternWidth; j++ ){
				
				// With a tiling of 2.5 each cell is 0.4 wide, and the third one is cut to 1 - 0.8
				// = 0.2.
				float currWidth = unitWidth * ( j + 1 ) > 1 ? ( 1 - unitWidth * j ) : unitWidth;
				float currHeight = unitHeight * ( i + 1 ) > 1 ? ( 1 - unitHeight * i ) : unitHeight;
				
				//Vertex
				vertices[ ( i * patternWidth + j ) * 4 ]		= new Vector3( unitWidth * j, unitHeight * i, 0) - aligner;
				vertices[ ( i * patternWidth + j ) * 4 + 1 ]	= new Vector3( unitWidth * j + currWidth, ( unitHeight * i ) + currHeight, 0 ) - aligner;
				vertices[ ( i * patternWidth + j ) * 4 + 2 ]	= new Vector3( unitWidth * j + currWidth, unitHeight * i, 0 ) - aligner;
				vertices[ ( i * patternWidth + j ) * 4 + 3 ]	= new Vector3( unitWidth * j,  ( unitHeight * i ) + currHeight, 0 ) - aligner;
				
				//Triangle
				triangles[ ( i * patternWidth + j ) * 6 ] 		= ( i * patternWidth + j ) * 4;
				triangles[ ( i * patternWidth + j ) * 6 + 1 ] 	= ( i * patternWidth + j ) * 4 + 1;
				triangles[ ( i * patternWidth + j ) * 6 + 2 ] 	= ( i * patternWidth + j ) * 4 + 2;
				triangles[ ( i * patternWidth + j ) * 6 + 3 ] 	= ( i * patternWidth + j ) * 4 + 1;
				triangles[ ( i * patternWidth + j ) * 6 + 4 ] 	= ( i * patternWidth + j ) * 4;
				triangles[ ( i * patternWidth + j ) * 6 + 5 ] 	= ( i * patternWidth + j ) * 4 + 3;
				
				//Normals
				normals[ ( i * patternWidth + j ) * 4 ] 		= Vector3.back;
				normals[ ( i * patternWidth + j ) * 4 + 1 ] 	= Vector3.back;
				normals[ ( i * patternWidth + j ) * 4 + 2 ] 	= Vector3.back;
				normals[ ( i * patternWidth + j ) * 4 + 3 ] 	= Vector3.back;
				 
				// Uv 
				UVZone uvTemp = uvTempBase;
				// Keeps the zone's top-left position and scales its size by the share of the cell
				// that is shown, truncated to whole pixels: half a cell of a 128-pixel zone gives
				// 64.
				if( currWidth != unitWidth || currHeight != unitHeight ){
					ImageZone imageTemp = new ImageZone( imgZone.topLeftPosition, (int) ( imgZone.width * ( currWidth / unitWidth ) ), (int)( imgZone.height * ( currHeight / unitHeight ) ));
					uvTemp = UvUtils.Instance.getUvZone( imageTemp, TextureMaterial );
				}
				
				// Each cell's UV points go to its vertices by index 0 to 3, matching the vertex
				// order set above.
				uvs[ ( i * patternWidth + j ) * 4 ] 		= uvTemp.getUVPoint(0);
				uvs[ ( i * patternWidth + j ) * 4 + 1 ] 	= uvTemp.getUVPoint(1);
				uvs[ ( i * patternWidth + j ) * 4 + 2 ] 	= uvTemp.getUVPoint(2);
				uvs[ ( i * patternWidth + j ) * 4 + 3 ] 	= uvTemp.getUVPoint(3);
			}
		}
		
		Mesh mesh = transform.GetComponent<MeshFilter>().mesh;
		mesh.Clear();
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		mesh.normals = normals;
		mesh.uv = uvs;
	}
}
