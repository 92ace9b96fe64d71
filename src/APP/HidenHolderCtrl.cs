/*
 * Controls the face-down stock pile, which is board column 7. Awake places the holder in the first
 * layout slot. Initialize stacks one card object per card at the holder and points each card back
 * to this holder. A touch deals up to three cards from the end of column 7 to the OpenColumn
 * object through memberJoin. If column 7 is empty, the touch refills it from column 8 instead.
 * ToggleUV is switched on only while column 7 holds cards.
 */
using UnityEngine;
using System.Collections.Generic;

namespace APP
{
	public class HidenHolderCtrl : MonoBehaviour {
	
		public GameObject pCard;
		//
		public GameObject OpenColumn;
		//Audio manager
		private GameObject auManager;
		//
		#region Ect_Events
		void Awake()
		{
			float worldHeight = Camera.main.orthographicSize * 2;
			// World width follows from the orthographic height and aspect; e.g. size 5 on
			// a 1080-wide, 1920-high screen gives height 10 and width about 5.63.
			float worldWidth = worldHeight*Screen.width/Screen.height;
			//
			float space = worldWidth - Constant.CARD_LAYER_STEP_X * 2;
			// The width left after two X steps is split into six equal margins. This holder's x is
			// the center of the first margin, counted from the left edge at -worldWidth/2.
			float margin = space/6.0f;
			//
			this.transform.localPosition = new Vector3(margin/2 - worldWidth/2,this.transform.localPosition.y,
			                                           this.transform.localPosition.z);
			//Initialize audio
			auManager = GameObject.Find("AudioManager");
		}
		#endregion

		#region Game_actions
		public void Initialize()
		{
			ColumnData theColumn = BoardData.Instance.getColumnData(7);
			DORDAVIO.Draw.ToggleUV toggleUv = this.gameObject.GetComponent<DORDAVIO.Draw.ToggleUV>();
			toggleUv.TurnOn = theColumn.cards.Count > 0;
			toggleUv.UIRefresh();
			if(theColumn.cards.Count < 1)
				return;
			//
			Vector3 rootPos = this.transform.localPosition;
			//
			for(int i=0;i<theColumn.cards.Count;i++)
			{
				// Z starts at 2 and grows by CARD_LAYER_STEP_Z per card, so the third card (i = 2)
				// sits at 2.03.
				Vector3 cardPos = new Vector3(rootPos.x,rootPos.y,2.0f+(Constant.CARD_LAYER_STEP_Z*(i+1)));
				// Card objects are named by their integer value, so an existing object is moved
				// rather than created again.
				GameObject go = GameObject.Find(""+theColumn.cards[i]);
				if(go == null) 
				{
					go = (GameObject)Instantiate(pCard,cardPos,Quaternion.identity);
					go.tag = Constant.TAG_CARD;
					go.name = ""+theColumn.cards[i];
				}
				else
				{ 
					go.transform.localPosition = cardPos;
				}
				//
				List<int> values = new List<int>();
				values.Add(theColumn.cards[i]);
				values.Add(1);
				go.SendMessage("Initialize",values,SendMessageOptions.DontRequireReceiver);
				go.SendMessage("SetHolder",this.gameObject,SendMessageOptions.DontRequireReceiver);
			}
		}
		
		public void OnTouchUp(Vector3 inputPos)
		{
			ColumnData theColumn = BoardData.Instance.getColumnData(7);
			// On an empty stock, column 8 is copied from its last card to its first and then
			// cleared. The card dealt last therefore becomes index 0 of column 7.
			if(theColumn.cards.Count == 0)
			{
				ColumnData anotherColumn = BoardData.Instance.getColumnData(8);
				if(anotherColumn.cards.Count == 0)
					return;
				//
				for(int i=anotherColumn.cards.Count-1;i >= 0;i--)
					theColumn.cards.Add(anotherColumn.cards[i]);
				//
				anotherColumn.cards.Clear();
				//Refresh card hided position
				for(int i=0;i<theColumn.cards.Count;i++)
				{
					GameObject go = GameObject.Find(""+theColumn.cards[i]);
					if(go != null) 
					{
						go.transform.localPosition = new Vector3(this.transform.localPosition.x,
						                                         this.transform.localPosition.y,
						                                         2.0f+(Constant.CARD_LAYER_STEP_Z*(i+1)));
						go.SendMessage("SetHolder",this.gameObject,SendMessageOptions.DontRequireReceiver);
					}
				}//Has to do calculating again on hided
			} else
			{
				//Remove top open cards
				int startIdx = 0;
				// Up to three cards are taken from the end. With 5 cards, startIdx is 2 and
				// indexes 2 to 4 move. With 2 cards, startIdx stays 0 and both move.
				if(theColumn.cards.Count > 3)
					startIdx = theColumn.cards.Count-3;
				OpenColumn.SendMessage("memberJoin",theColumn.cards.GetRange(startIdx,theColumn.cards.Count - startIdx),SendMessageOptions.DontRequireReceiver);
				theColumn.cards.RemoveRange(startIdx,theColumn.cards.Count - startIdx);
				//Sound shuffle
				auManager.SendMessage("PlaySound","au_shufftle",SendMessageOptions.DontRequireReceiver);
			}
			//
			DORDAVIO.Draw.ToggleUV toggleUv = this.gameObject.GetComponent<DORDAVIO.Draw.ToggleUV>();
			//hack on here
			toggleUv.TurnOn = theColumn.cards.Count > 0;
			toggleUv.UIRefresh();
		}
		#endregion
	}
}
