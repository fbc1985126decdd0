/*
 * Timeline data assets. StageFlowData holds a list of timed commands that can be added, pruned by
 * their active flag and sorted by timer. WaveFlowData holds an array of timed wave entries and can
 * build a dictionary with one empty PatternObject per distinct wave name. Keys on either returns a
 * fresh array of timers in stored order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Shooting
{
	public class CommandData
    {
        public bool active;

        public float timer;

        public int commandType;

        public string commandArg;

        public Vector3 pos;

		public CommandData(){
			active = true;
			timer = 0.0f;
			commandType = 0;
			commandArg = string.Empty;
			pos = new Vector3();
		}
    }

	public class StageFlowData : ScriptableObject
	{
		public string comments;
		public List<CommandData> commandData;


		public StageFlowData()
		{
			commandData = new List<CommandData>();
		}



		public float[] Keys
		{
			get
			{
				// A new array is built per call in list order, which is time order only after
				// sortCommand.
				float[] keyTable = new float[commandData.Count];
				for (int i = 0; i < commandData.Count; i++)
				{
					keyTable[i] = commandData[i].timer;
				}
				return keyTable;
			}
		}

		//コマンドリストに追加
		public void addCommand()
		{
			commandData.Add(new CommandData());
		}
		//コマンドリストから削除
		public void deleteCommand()
		{
			// Walking backwards keeps the indices of unvisited entries valid while RemoveAt shifts
			// later ones down.
			for (int i = commandData.Count - 1; i >= 0; i--)
			{
				if (!commandData[i].active)
				{
					commandData.RemoveAt(i);
				}
			}
			sortCommand();
		}

		static int compareCommand(CommandData a, CommandData b)
		{
			// The result comes from the sign of the difference rather than a cast to int, so 0.3
			// against 0.1 yields 1 instead of truncating to 0.
			float c = a.timer - b.timer;
			int r = 0;
			if (c < 0.0f)
				r = -1;
			else if (c > 0.0f)
				r = 1;
			return r;
		}

		public void sortCommand()
		{
			commandData.Sort(compareCommand);
		}
	}


	[System.Serializable]
	public class WaveCommandData
    {
        public bool active;

        public float timer;

        public string waveName;

		public string commandArg;

		public bool xinvert;

		public bool yinvert;

        public Vector3 pos;

		public WaveCommandData(){
			active = true;
			timer = 0.0f;
			waveName = string.Empty;
			commandArg = string.Empty;
			pos = new Vector3();
		}
    }

	public class PatternObject
	{
		public bool isLoaded;
		public PatternBase pattern;

	}

	public class WaveFlowData : ScriptableObject
	{
		public string comments;
		[SerializeField]
		public WaveCommandData[] commandData;


		public WaveFlowData()
		{
		}


		public float[] Keys
		{
			get
			{
				float[] keyTable = new float[commandData.Length];
				for (int i = 0; i < commandData.Length; i++)
				{
					keyTable[i] = commandData[i].timer;
				}
				return keyTable;
			}
		}


		public void createPatternList(ref Dictionary<string, PatternObject> list)
		{
			// The caller's dictionary is cleared and refilled; repeated wave names get a single
			// entry, left with isLoaded false and no pattern.
			list.Clear();

			for (int i = 0; i < commandData.Length; i++)
			{
				var pName = commandData[i].waveName;
				if (list.ContainsKey(pName))
				{
					continue;
				}

				var p = new PatternObject();
				list.Add(pName, p);
			}
		}


	}
}
