using UnityEngine;
using System.Collections.Generic;
using DORDAVIO.Entity;

namespace APP
{
	/// <summary>
	/// Image zones of the card atlas by index: faces 0-51, the back at Constant.CARD_BACK_FACE_IDX.
	/// Loaded from the text resource Constant.CARD_RESOURCE_NAME, one "index x y width height" a line.
	/// </summary>
	public class CardUvDb {

		static CardUvDb _instance;
		private Dictionary<int,ImageZone> zones = new Dictionary<int,ImageZone>();

		public static CardUvDb Instance
		{
			get
			{
				if(_instance == null) _instance = new CardUvDb();
				return _instance;
			}
		}

		public void initCfg()
		{
			TextAsset cfg = (TextAsset)Resources.Load(Constant.CARD_RESOURCE_NAME);
			zones.Clear();
			foreach(string line in cfg.text.Split('\n'))
			{
				string[] values = line.Split(new char[]{' ','\t','\r'},System.StringSplitOptions.RemoveEmptyEntries);
				if(values.Length == 5)
					zones[int.Parse(values[0])] = new ImageZone(int.Parse(values[1]),int.Parse(values[2]),int.Parse(values[3]),int.Parse(values[4]));
			}
		}

		public ImageZone getZone(int idx)
		{
			return zones[idx];
		}
	}
}
