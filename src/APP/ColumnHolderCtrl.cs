using UnityEngine;
using System.Collections.Generic;

namespace APP
{
	/// <summary>
	/// Tableau column holder (HD0-HD6); columnIdx picks its board column. Face-down cards step down by
	/// CARD_LAYER_STEP_Y_HIDE, face-up ones by CARD_LAYER_STEP_Y_OPEN.
	/// </summary>
	public class ColumnHolderCtrl : MonoBehaviour {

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
			// Seven columns share the width left after two X steps, each centred in its slot.
			float margin = space/7.0f;
			//
			this.transform.localPosition = new Vector3(margin/2*(columnIdx*2+1) - space/2,this.transform.localPosition.y,
			                                           this.transform.localPosition.z);
		}
		#endregion

		#region Game_actions
		public void Initialize()
		{
			ColumnData theColumn = BoardData.Instance.getColumnData(columnIdx);
			for(int i=0;i<theColumn.cards.Count;i++)
			{
				Vector3 cardPos = cardPosition(theColumn,i);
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
				// Face-down cards get 0 as the second value.
				List<int> values = new List<int>();
				values.Add(theColumn.cards[i]);
				values.Add(i < theColumn.hiddenCount ? 0 : 1);
				go.SendMessage("Initialize",values,SendMessageOptions.DontRequireReceiver);
				go.SendMessage("SetHolder",this.gameObject,SendMessageOptions.DontRequireReceiver);
			}
		}
		
		public void memberJoin(List<int> newCards)
		{
			ColumnData theColumn = BoardData.Instance.getColumnData(columnIdx);
			//
			for(int i=0;i<newCards.Count;i++)
			{
				GameObject go = GameObject.Find(""+newCards[i]);
				if(go != null) 
				{
					go.transform.localPosition = cardPosition(theColumn,theColumn.cards.Count+i);
					go.SendMessage("SetHolder",this.gameObject,SendMessageOptions.DontRequireReceiver);
				}
			}
			//
			BoardData.Instance.joinColumn(columnIdx,newCards);
		}
		
		public void memberLeft(int cValue)
		{
			BoardData.Instance.leftColumn(columnIdx,cValue);
			// The new top card, turned up by the board, shows its face.
			ColumnData theColumn = BoardData.Instance.getColumnData(columnIdx);
			if(theColumn.cards.Count == 0)
				return;
			List<int> values = new List<int>();
			values.Add(theColumn.cards[theColumn.cards.Count-1]);
			values.Add(1);
			GameObject.Find(""+values[0]).SendMessage("Initialize",values,SendMessageOptions.DontRequireReceiver);
		}
		
		public void memberBack(int cValue)
		{
			ColumnData theColumn = BoardData.Instance.getColumnData(columnIdx);
			int idx = theColumn.cards.IndexOf(cValue);
			if(idx == -1)
				return;
			// The card and those above it go back in place.
			for(int i=idx;i<theColumn.cards.Count;i++)
			{
				GameObject go = GameObject.Find(""+theColumn.cards[i]);
				if(go != null) 
				{
					go.transform.localPosition = cardPosition(theColumn,i);
				}
			}
		}
		
		//Card sel callback: select all cards above cValue
		public void OnCardSelect(CardCtrl ctrl)
		{ 
			ctrl.Parasites = BoardData.Instance.getCardsAbove(ctrl.CardValue,columnIdx);
		}
		
		void OnTriggerEnter(Collider other)
		{
			if(other.gameObject.tag != Constant.TAG_CARD) return;
			//Check other is joinable or not
			CardCtrl otherCtrl = other.gameObject.GetComponent<CardCtrl>();
			if(otherCtrl != null)
			{
				otherCtrl.Joinable = BoardData.Instance.isJoinable(otherCtrl.Parasites, columnIdx);
			}
		}
		#endregion

		#region Private_func
		//Each card lies one CARD_LAYER_STEP_Z nearer than the one below it
		private Vector3 cardPosition(ColumnData theColumn,int idx)
		{
			Vector3 rootPos = this.transform.localPosition;
			float posY = rootPos.y;
			for(int i=0;i<idx;i++)
				posY -= i < theColumn.hiddenCount ? Constant.CARD_LAYER_STEP_Y_HIDE : Constant.CARD_LAYER_STEP_Y_OPEN;
			return new Vector3(rootPos.x,posY,rootPos.z-(Constant.CARD_LAYER_STEP_Z*(idx+1)));
		}
		#endregion
	}
}
