/*
 * Holds shared tuning values and names as public static fields. These cover card layout steps, the
 * touch message names TouchManager sends, object and tag names looked up at runtime, and keys
 * whose names begin with PREFS_. Every field is a mutable static, so a runtime change is seen by
 * every script that reads it afterwards.
 */
using UnityEngine;

[System.Serializable]
public static class Constant {

	/// <summary>
	/// This field and MIN_TOUCH_DISTANCE have no initializer, so both start at 0.
	/// </summary>
	public static float MIN_TOUCH_SPEED;
	public static float MIN_TOUCH_DISTANCE;
	//Name of dialog
	public static string QUIT_DIALOG_NAME = "QuitDialog";	
	//Name of dialog
	public static string WINNER_DIALOG_NAME = "WinnerDialog";	
	//Name of main camera
	public static string CAMERA_NAME = "Camera";
	
	//CARD CONSTANT 
	//Card draw resource name
	public static string CARD_RESOURCE_NAME = "CardUvCfg";
	//Card trigger messgae event
	public static string TOUCH_DOWN_TRIGGER  = "OnTouchDown";
	/// <summary>
	/// These strings are method names passed to SendMessage. A renamed receiver fails silently,
	/// because receivers are not required.
	/// </summary>
	public static string TOUCH_UP_TRIGGER    = "OnTouchUp";
	public static string TOUCH_STAY_TRIGGER  = "OnTouchStay";
	public static string TOUCH_EXIT_TRIGGER  = "OnTouchExit";
	//Card layer step
	public static float CARD_LAYER_STEP_Z = 0.01f;
	//Card layer step
	public static float CARD_LAYER_HIT_Z = -1.0f;
	//Card step on X in opended column
	public static float CARD_LAYER_STEP_X = 0.3f;
	//Card layer step on Y open
	public static float CARD_LAYER_STEP_Y_OPEN = 0.35f;
	//Card layer step on Y hide
	public static float CARD_LAYER_STEP_Y_HIDE = 0.15f;
	//Card width
	public static float CARD_OBJECT_WIDTH = 1.5f;
	//Tags
	public static string TAG_CARD = "CARD";
	public static string TAG_TARGET = "TARGET";
	public static string TAG_COLUMN = "COLUMN";
	public static string TAG_BASE = "BASE";
	//
	public static string MARKET_LINK_HTTP = "https://play.google.com/store/apps/details?id=com.zenmefen.solitaire";
	public static string MARKET_LINK_PLAY = "market://details?id=com.zenmefen.solitaire";
	//
	public static int CARD_BACK_FACE_IDX = 54;
	public static float DEFAULT_SIZE_Z = 0.01f;
	//
	public static float MAX_SCREEN_BOARD_HEIGHT = 11f;
	public static float MAX_UNIT_SIZE = 1.5f;
	public static float SLIDE_SPEED = 5.0f;
	/// <summary>
	/// It has no initializer, so it starts at 0, unlike SHIFT_VECTOR_Y.
	/// </summary>
	public static float SHIFT_VECTOR_X;
	public static float SHIFT_VECTOR_Y = 0.75f;
	public static float LAYER_CELL_FIX_Z = 0.5f;
	public static float LAYER_CELL_MOVE_Z = -0.5f;
	public static float LAYER_CTRL_Z = -1.0f;
	//
	public static string CELL_TAG = "CELL";
	public static string CTRL_TAG = "CTRL";
	//
	public static float MIN_TIME_PLAYED_ADS = 18000;
	public static int MIN_SOLVE_LEVEL_ADS = 5;
	public static float MIN_TIME_RELOAD_ADS = 300; // sedonds
	public static float DOUBLE_TOUCH_SPEED = 1.0f;
	public static string ADMOB_ID = string.Empty;
	public static string STARTAPP_ID = string.Empty; 
	//MD5 Salt - this word used for generating md5 string
	public static string MD5_SALT = "N/A";
	public static string MD5_BILL = "T/D";
	public static string DEVICE_HASH_ID = "YOUR_DEVICE_HASH_ID";
	//
	public static string MOVE_ACTION_TRIGGER = "OnMoving";
	//
	public static string RESET_OBJECT_NAME = "ResetBtn";
	public static string SOLVE_OBJECT_NAME = "SolveBtn";
	public static string UNDO_OBJECT_NAME = "UndoBtn";
	public static string HOME_OBJECT_NAME = "HomeBtn";
	public static string PREV_OBJECT_NAME = "PrevBtn";
	public static string NEXT_OBJECT_NAME = "NextBtn";
	public static string LEVEL_OBJECT_NAME = "LevelTxt";
	public static string CAMERA_OBJECT_NAME = "Camera";
	//
	public static string PREFS_SAVED_LEVEL = "SavedLevel";
	public static string PREFS_PURCHASE_LEVEL = "PurchaseLevel";
	public static string PREFS_SOLVE_LEVEL = "SolveLevel";
	public static string PREFS_CONFIG_KEY = "Config";
	public static string PREFS_HISTORY_KEY = "History";
	//Time has played
	public static string PREFS_TIME_PLAYED = "TimePlayed";
}
