using UnityEngine;
using System.Collections.Generic;
using DORDAVIO.Draw;

namespace APP
{
	/// <summary>
	/// Component of the card prefab. It shows its face or back, and moves with a touch together with
	/// the cards above it (Parasites); dropped on another holder that found the move legal it joins
	/// that holder, otherwise it goes back to its own.
	/// </summary>
	public class CardCtrl : MonoBehaviour {

		public int CardValue;
		//Cards that move with this one, itself first
		public List<int> Parasites = new List<int>();
		//Set by the trigger of the holder it overlaps
		public bool Joinable = false;
		//
		private bool faceUp = false;
		private GameObject holder;
		//Holder it overlaps: the drop target
		private GameObject target;
		private Vector3 touchedPosition;

		#region Game_actions
		//values: card value, 1 face up or 0 face down
		public void Initialize(List<int> values)
		{
			CardValue = values[0];
			faceUp = values[1] == 1;
			Parasites = new List<int>();
			Joinable = false;
			//
			BitmapUV bitmap = this.gameObject.GetComponent<BitmapUV>();
			bitmap.texture = CardUvDb.Instance.getZone(faceUp ? CardValue : Constant.CARD_BACK_FACE_IDX);
			bitmap.Active = true;
		}

		public void SetHolder(GameObject holderObj)
		{
			holder = holderObj;
		}
		#endregion

		#region Touch_events
		void OnTouchDown(Vector3 inputPos)
		{
			Parasites = new List<int>();
			if(!faceUp)
				return;
			touchedPosition = inputPos;
			holder.SendMessage("OnCardSelect",this,SendMessageOptions.DontRequireReceiver);
		}

		void OnTouchStay(Vector3 inputPos)
		{
			Vector3 shift = inputPos - touchedPosition;
			touchedPosition = inputPos;
			for(int i=0;i<Parasites.Count;i++)
			{
				GameObject go = GameObject.Find(""+Parasites[i]);
				Vector3 cardPos = go.transform.localPosition + shift;
				//In front of the other cards
				go.transform.localPosition = new Vector3(cardPos.x,cardPos.y,Constant.CARD_LAYER_HIT_Z-(Constant.CARD_LAYER_STEP_Z*i));
			}
		}

		void OnTouchUp(Vector3 inputPos)
		{
			drop();
		}

		void OnTouchExit(Vector3 inputPos)
		{
			drop();
		}

		void OnTriggerEnter(Collider other)
		{
			if(other.gameObject.tag == Constant.TAG_TARGET || other.gameObject.tag == Constant.TAG_COLUMN)
				target = other.gameObject;
		}

		void OnTriggerExit(Collider other)
		{
			if(other.gameObject != target)
				return;
			target = null;
			Joinable = false;
		}
		#endregion

		#region Private_func
		private void drop()
		{
			if(Parasites.Count == 0)
				return;
			List<int> cards = Parasites;
			Parasites = new List<int>();
			//memberJoin hands the cards to their new holder, so the old one is kept here
			GameObject oldHolder = holder;
			if(Joinable && target != null && target != oldHolder)
			{
				target.SendMessage("memberJoin",cards,SendMessageOptions.DontRequireReceiver);
				oldHolder.SendMessage("memberLeft",CardValue,SendMessageOptions.DontRequireReceiver);
				GameObject.Find("GameManager").SendMessage("CheckWinner",SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				oldHolder.SendMessage("memberBack",CardValue,SendMessageOptions.DontRequireReceiver);
			}
		}
		#endregion
	}
}
