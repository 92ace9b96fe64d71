/*
 * Runs one game session. Awake calls CardUvDb.initCfg, restores a saved board through the
 * BoardData singleton or initializes a new one, and finds the AudioManager object. Start,
 * ResetGame and a successful AutoComplete then redraw the board, and sounds reach the audio object
 * by message.
 */
using UnityEngine;

namespace APP
{
	public class GameManager : MonoBehaviour {

		private GameObject auManager;

		#region ECT_Events
		void Awake()
		{ 
			//Has to clock for 1st 
			CardUvDb.Instance.initCfg();
			//
			if(!BoardData.Instance.LoadGame())
				BoardData.Instance.Initialize();
			//
			auManager = GameObject.Find("AudioManager");
		}

		void Start()
		{
			drawBoard();
		}
		
		//Reset Game: to new game
		public void ResetGame()
		{
			BoardData.Instance.Initialize();
			drawBoard();
		}
		
		public void AutoComplete()
		{
			if(BoardData.Instance.AutoComplete())
				drawBoard();
		}
		
		public void CheckWinner()
		{
			if(BoardData.Instance.isWinner())
			{
				//Play sound 
				PlaySound("au_winner");
				//
				GameObject winnerDialog = GameObject.Find(Constant.WINNER_DIALOG_NAME);
				if(winnerDialog != null)
					winnerDialog.transform.localPosition -= new Vector3(0,0,8.0f);
			}
		}

		public void PlaySound(string clipName)
		{
			auManager.SendMessage("PlaySound",clipName,SendMessageOptions.DontRequireReceiver);
		}
		#endregion

		#region Game_actions
		private void drawBoard()
		{
			// Holders are looked up by the names HD0 to HD12. A missing one is skipped, and a
			// holder with no Initialize method ignores the message.
			for(int i=0;i<13;i++)
			{
				GameObject go = GameObject.Find("HD"+i);
				if(go != null) 
				{
					go.SendMessage("Initialize",SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		#endregion
	}
}
