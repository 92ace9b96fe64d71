/*
 * Manages the waste pile, board column 8, whose last cards fan out to the right. Awake places the
 * holder in the second layout slot. Initialize stacks the earlier cards at the holder x and
 * spreads up to three final cards along X. memberJoin flattens the old fan and appends the newly
 * dealt cards. memberLeft and memberBack handle a card taken away or returned, and showCount holds
 * the fan size that memberBack uses. OnCardSelect fills a card's Parasites list from
 * BoardData.getCardsAbove.
 */
using UnityEngine;
using System.Collections.Generic;

namespace APP
{
	public class OpenHolderCtrl : MonoBehaviour {

		//Prefab card
		public GameObject pCard;
		//Stores new pending cards
		private int showCount = 0;
		//Column index
		private int columnIdx = 8;
		#region ECT_events
		void Awake()
		{ 
			float worldHeight = Camera.main.orthographicSize * 2;
			float worldWidth = worldHeight*Screen.width/Screen.height;
			//
			float space = worldWidth - Constant.CARD_LAYER_STEP_X * 2;
			// This uses the same six-margin split as the stock holder. 3*margin/2 centers this
			// holder one margin to the right of the stock.
			float margin = space/6.0f;
			//
			this.transform.localPosition = new Vector3(3*margin/2 - worldWidth/2,this.transform.localPosition.y,
			                                           this.transform.localPosition.z);
		}
		#endregion

		#region Game_actions
		public void Initialize()
		{
			ColumnData theColumn = BoardData.Instance.getColumnData(columnIdx);
			if(theColumn.cards.Count == 0)
				return;
			//Init Card back
			int topStart = 0;
			// topStart marks where the fan begins. 7 cards give topStart 4 and showCount 3, while
			// 2 cards give topStart 0 and showCount 2.
			if(theColumn.cards.Count > 3)
				topStart = theColumn.cards.Count - 3;
			showCount = theColumn.cards.Count - topStart;
			//
			for(int i=0;i<topStart;i++)
			{
				Vector3 cardPos = new Vector3(this.transform.localPosition.x,this.transform.localPosition.y,
				                              this.transform.localPosition.z-(Constant.CARD_LAYER_STEP_Z*(i+1)));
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
				//+ Childs hided
				List<int> values = new List<int>();
				values.Add(theColumn.cards[i]);
				values.Add(1);
				go.SendMessage("Initialize",values,SendMessageOptions.DontRequireReceiver);
				go.SendMessage("SetHolder",this.gameObject,SendMessageOptions.DontRequireReceiver);
			}
			
			for(int i=topStart;i<theColumn.cards.Count;i++)
			{
				// Fanned cards shift right by CARD_LAYER_STEP_X per position, giving offsets 0,
				// 0.3 and 0.6 for three cards. Z keeps stepping by the card's index.
				Vector3 cardPos = new Vector3(this.transform.localPosition.x + (Constant.CARD_LAYER_STEP_X* (i-topStart)),
				                              this.transform.localPosition.y,
				                              this.transform.localPosition.z-(Constant.CARD_LAYER_STEP_Z*(i+1)));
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
			if(newCards.Count == 0)
				return;
			//Update Show count
			showCount = newCards.Count;
			//
			ColumnData theColumn = BoardData.Instance.getColumnData(columnIdx);
			//resize column only element
			if(theColumn.cards.Count > 1)
			{
				Vector3 cardPos = new Vector3(this.transform.localPosition.x,this.transform.localPosition.y,
				                              this.transform.localPosition.z-(Constant.CARD_LAYER_STEP_Z*(theColumn.cards.Count-1)));
				GameObject go = GameObject.Find(""+theColumn.cards[theColumn.cards.Count-1]);
				if(go != null) 
				{
					go.transform.localPosition = cardPos;
				}
				//Hiden last
				if(theColumn.cards.Count > 2)
				{
					Vector3 cardPos2 = new Vector3(this.transform.localPosition.x,this.transform.localPosition.y,
					                              this.transform.localPosition.z-(Constant.CARD_LAYER_STEP_Z*(theColumn.cards.Count-2)));
					GameObject go2 = GameObject.Find(""+theColumn.cards[theColumn.cards.Count-2]);
					if(go2 != null) 
					{
						go2.transform.localPosition = cardPos2;
					}
				}
			}
			//Add new card to the column 
			for(int i=0;i<newCards.Count;i++)
			{
				// Each card is added to the column before its position is computed, so its z step
				// equals the new count. The new cards fan out at X offsets of 0, 1 and 2 steps.
				theColumn.cards.Add(newCards[i]);
				Vector3 cardPos = new Vector3(this.transform.localPosition.x + (Constant.CARD_LAYER_STEP_X*i),this.transform.localPosition.y,
				                              this.transform.localPosition.z-(Constant.CARD_LAYER_STEP_Z*theColumn.cards.Count));
				GameObject go = GameObject.Find(""+newCards[i]);
				if(go != null) 
				{
					go.transform.localPosition = cardPos;	
					go.SendMessage("SetHolder",this.gameObject,SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		
		public void memberLeft(int cValue)
		{
			BoardData.Instance.leftColumn(columnIdx,cValue);
			// BoardData removes the card from column 8, and the fan count drops by one.
			showCount--;
		}
		
		public void memberBack(int cValue)
		{
			//
			ColumnData theColumn = BoardData.Instance.getColumnData(columnIdx);
			int idx = theColumn.cards.IndexOf(cValue);
			// A returned card is repositioned only while it is still the last card in column 8. A
			// value that is not found, or a card with others after it, is left where it is.
			if(idx == -1 || idx < theColumn.cards.Count - 1)
				return;
			//
			float shift = showCount > 1 ? this.transform.localPosition.x + (Constant.CARD_LAYER_STEP_X*(showCount-1)) : this.transform.localPosition.x;
			Vector3 cardPos = new Vector3(shift,this.transform.localPosition.y,
			                              this.transform.localPosition.z-(Constant.CARD_LAYER_STEP_Z*theColumn.cards.Count));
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
		#endregion

	}
}
