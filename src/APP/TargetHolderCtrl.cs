/*
 * Controls one foundation pile whose board column is set by columnIdx. Awake places it from the
 * right screen edge by its index past 9. Initialize stacks the column's cards at the holder.
 * memberJoin moves the arriving card objects onto the pile and then records them through
 * BoardData.joinColumn. When a card collider enters the trigger, the card's Joinable flag is set
 * from BoardData.isJoinable for its Parasites.
 */
using UnityEngine;
using System.Collections.Generic;

namespace APP
{
	public class TargetHolderCtrl : MonoBehaviour {

		public int columnIdx = 0;
		//Prefab card
		public GameObject pCard;
		#region Ect_Events
		void Awake()
		{ 
			float worldHeight = Camera.main.orthographicSize * 2;
			float worldWidth = worldHeight*Screen.width/Screen.height;
			//
			float space = worldWidth - Constant.CARD_LAYER_STEP_X * 2;
			float margin = space/6.0f;
			//
			int pIdx = (columnIdx - 9);
			// pIdx counts slots leftward from the right edge. Column 9 centers at worldWidth/2 -
			// margin/2, and column 10 at worldWidth/2 - 3*margin/2.
			this.transform.localPosition = new Vector3(worldWidth/2 - margin/2*(pIdx*2+1),this.transform.localPosition.y,
			                                           this.transform.localPosition.z);
		}
		#endregion

		#region Game_actions
		public void Initialize()
		{
			ColumnData theColumn = BoardData.Instance.getColumnData(columnIdx);
			if(theColumn.cards.Count < 1)
				return;
			//
			Vector3 rootPos = this.transform.localPosition;
			//
			for(int i=0;i<theColumn.cards.Count;i++)
			{
				Vector3 cardPos = new Vector3(rootPos.x,rootPos.y,
				                              rootPos.z-(Constant.CARD_LAYER_STEP_Z*(i+1)));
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
		
		public void memberJoin(List<int> newCards)
		{
			ColumnData theColumn = BoardData.Instance.getColumnData(columnIdx);
			Vector3 rootPos = this.transform.localPosition;
			//
			for(int i=0;i<newCards.Count;i++)
			{
				// Positions use the count from before joinColumn runs. With 4 cards already on the
				// pile, the first arrival gets z step 5 and the next gets step 6.
				Vector3 cardPos = new Vector3(rootPos.x,rootPos.y,
				                              rootPos.z-(Constant.CARD_LAYER_STEP_Z*(theColumn.cards.Count+i+1)));
				GameObject go = GameObject.Find(""+newCards[i]);
				if(go != null) 
				{
					go.transform.localPosition = cardPos;
					go.SendMessage("SetHolder",this.gameObject,SendMessageOptions.DontRequireReceiver);
				}
			}
			//
			BoardData.Instance.joinColumn(columnIdx,newCards);
		}
		
		public void memberLeft(int cValue)
		{
			BoardData.Instance.leftColumn(columnIdx,cValue);
		}
		
		public void memberBack(int cValue)
		{
			ColumnData theColumn = BoardData.Instance.getColumnData(columnIdx);
			int idx = theColumn.cards.IndexOf(cValue);
			// Only the column's last card is moved back. Its z uses Count+1, one step past the
			// Count step that Initialize gives that same index.
			if(idx == -1 || idx != theColumn.cards.Count - 1)
				return;
			//
			Vector3 rootPos = this.transform.localPosition;
			Vector3 cardPos = new Vector3(rootPos.x,rootPos.y,
			                              rootPos.z-(Constant.CARD_LAYER_STEP_Z*(theColumn.cards.Count+1)));
			GameObject go = GameObject.Find(""+cValue);
			if(go != null) 
			{
				go.transform.localPosition = cardPos;
			}
		}
		
		//Card sel callback: select all cards above cValue
		public void OnCardSelect(CardCtrl ctrl)
		{ 
			ctrl.Parasites = BoardData.Instance.getCardsAbove(ctrl.CardValue,columnIdx);
		}
		
		void OnTriggerEnter(Collider other)
		{
			// Colliders without the card tag are ignored, and a card object with no CardCtrl is
			// left unchanged.
			if(other.gameObject.tag != Constant.TAG_CARD) return;
			//Check other is joinable or not
			CardCtrl otherCtrl = other.gameObject.GetComponent<CardCtrl>();
			if(otherCtrl != null)
			{
				otherCtrl.Joinable = BoardData.Instance.isJoinable(otherCtrl.Parasites, columnIdx);
			}
		}
		#endregion
	}
}
