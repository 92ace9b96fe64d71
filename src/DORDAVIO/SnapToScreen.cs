/*
 * Places the object against an edge or corner of the main camera's orthographic view, keeping its
 * z. Update runs the calculation once each time Active is true and then clears the flag.
 */
using System;
using UnityEngine;

namespace DORDAVIO
{
	public class SnapToScreen : MonoBehaviour
	{
	
			public SnapType Type;
			public Vector2 SnapDistance = Vector2.zero;		
	
			public bool Active = true;
			
			void Update ()
			{
				if (Active) {
				
					calculatePosition ();
					
					Active = false;
				}
			}
			
			private void  calculatePosition ()
			{
					

				float height;
				float width;		
				float worldHeight;
				height = Screen.height;
				width = Screen.width;				
				// orthographicSize is half the view height, and the width follows from the screen
				// aspect: size 5 on 1920x1080 gives a view 10 high and about 17.78 wide.
				worldHeight = Camera.main.orthographicSize * 2.0f;
			
				float worldWidth = worldHeight * width / height;
				float posZ = gameObject.transform.position.z;			
				Vector3 pos = Vector3.zero;
				 				
				// Positions are measured from world x=0, y=0, and SnapDistance moves the object
				// inward from the chosen edges. TopLeft with (1, 0.5) in that view gives (-7.89,
				// 4.5). The Center types ignore SnapDistance.x and the Middle types ignore its y.
				switch (Type)
				{
					case SnapType.TopLeft:
						pos = new Vector3 (SnapDistance.x - worldWidth / 2.0f, worldHeight / 2.0f - SnapDistance.y, posZ);
						break;
		
					case SnapType.TopCenter:
						pos = new Vector3 (0, worldHeight / 2.0f - SnapDistance.y, posZ);
						break;
		
					case SnapType.TopRight:
						pos = new Vector3 (worldWidth / 2.0f - SnapDistance.x, worldHeight / 2.0f - SnapDistance.y, posZ);
						break;
		
					case SnapType.MiddleLeft:
						pos = new Vector3 (SnapDistance.x - worldWidth / 2.0f, 0, posZ);
						break;
		
					case SnapType.MiddleRight:
						pos = new Vector3 (worldWidth / 2.0f - SnapDistance.x, 0, posZ);
						break;
		
					case SnapType.BottomLeft:
						pos = new Vector3 (SnapDistance.x - worldWidth / 2.0f, SnapDistance.y - worldHeight / 2.0f, posZ);
						break;
		
					case SnapType.BottomCenter:
						pos = new Vector3 (0, SnapDistance.y - worldHeight / 2.0f, posZ);
						break;
		
					case SnapType.BottomRight:
						pos = new Vector3 (worldWidth / 2.0f - SnapDistance.x, SnapDistance.y - worldHeight / 2.0f, posZ);
						break;
					default:
						pos = gameObject.transform.position;
						break;
				}
			gameObject.transform.position = pos;
			}
		}
	}
