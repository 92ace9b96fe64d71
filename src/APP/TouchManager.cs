using UnityEngine;
using System.Collections.Generic;

namespace APP{
	/// <summary>
	/// Sends touch messages for the first touch only to the object under it, keeping that object
	/// focused until the touch ends or is cancelled.
	/// </summary>
	public class TouchManager : MonoBehaviour {

		public Camera mainCamera; 	// store reference camera
		public LayerMask actionLayer;	// layer mask to be detected on touch positino
		public GameObject inputProcess; //store this objec for respond to this event
		
		private List<GameObject> _newTouchList = new List<GameObject>(); //track on new touch
		private GameObject[] _oldTouchList; // track on old touch
		private RaycastHit _hit; // recording touch point
		private Vector3 _lastHitPoint; // last point hit, kept through a frame whose raycast misses
		private Vector3 touchedPosition; //touched position
		private bool dragAndDrop = false; //start to drag
		private float _minDistanceAsSwipeScreen; //minimum distance as a swipe
		
		private GameObject focusObj = null; //Focused object
		#region Events
		// Update is called once per frame
		void Update () 
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				float curTime = Time.time;
			}

			if(Input.touchCount > 0)
			{ 
				//update touch list
				//
				_oldTouchList = new GameObject[_newTouchList.Count];
				_newTouchList.CopyTo(_oldTouchList);
				_newTouchList.Clear();
				// 1. collect pointer touch object
				Touch touch = Input.touches[0];
				Ray ray= mainCamera.ScreenPointToRay(touch.position);
				// While an object is focused the raycast is skipped, so _hit keeps the last hit
				// and the drag stays on the same object.
				if(focusObj != null || Physics.Raycast (ray, out _hit ,10,actionLayer)) 
				{	
					//Hitted Object
					GameObject hittedObj = _hit.transform.gameObject;
					_lastHitPoint = _hit.point;
					_newTouchList.Add(hittedObj);
					Vector3 screenToWorldPos = mainCamera.ScreenToWorldPoint(touch.position);
					
					if(touch.phase == TouchPhase.Began)
					{
						focusObj = hittedObj;
						// The touch position is sent in world coordinates, not screen pixels.
						focusObj.SendMessage(Constant.TOUCH_DOWN_TRIGGER,screenToWorldPos,SendMessageOptions.DontRequireReceiver);
					}
					if(touch.phase == TouchPhase.Ended && focusObj != null)
					{
						focusObj.SendMessage(Constant.TOUCH_UP_TRIGGER,screenToWorldPos,SendMessageOptions.DontRequireReceiver);
						focusObj = null;
					}
					if((touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved) && focusObj != null)
						focusObj.SendMessage(Constant.TOUCH_STAY_TRIGGER,screenToWorldPos,SendMessageOptions.DontRequireReceiver);
					if(touch.phase == TouchPhase.Canceled && focusObj != null)
					{
						focusObj.SendMessage(Constant.TOUCH_EXIT_TRIGGER,screenToWorldPos,SendMessageOptions.DontRequireReceiver);
						//Lost focus
						focusObj = null;
					}
				}
				else
				{
					if(touch.phase == TouchPhase.Began)
					{
						touchedPosition = Camera.main.ScreenToWorldPoint(touch.position);
					}
					//Forward action here
					if(touch.phase == TouchPhase.Ended)
					{ 
					}
				}
				//If current touch is no longer touched -> call exit stay trigger
				foreach(GameObject oldObj in _oldTouchList)
				{
					// Objects touched last frame but not this frame get an exit message with the
					// last hit point.
					if(!_newTouchList.Contains(oldObj))
					{
						//0 touch count: has to exit all
						oldObj.SendMessage(Constant.TOUCH_EXIT_TRIGGER,_lastHitPoint,SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
		#endregion

		#region Private_func
		//Forward action
		private void forwardAction(Vector3 firstPos,Vector3 secondPos)
		{ 
			bool isHorizontalDirect = Mathf.Abs(firstPos.x - secondPos.x) > Mathf.Abs(firstPos.y - secondPos.y);
			EDirection direct = EDirection.Right;
			if(isHorizontalDirect)
			{ 
				if(firstPos.x < secondPos.x)
				{ 
					direct = EDirection.Right;
				}
				else
				{ 
					direct = EDirection.Left;
				}
			}
			else
			{ 
				if(firstPos.y < secondPos.y)
				{
					direct = EDirection.Up;
				}
				else
				{ 
					direct = EDirection.Down;
				}
			}
			inputProcess.SendMessage("name_of_function_process_swipe_screen",direct,SendMessageOptions.DontRequireReceiver);
		}
		#endregion
	}
}
