/*
 * Holds per-install launch and playtime counters as a lazily created singleton. It loads them from
 * a JSON file at Config.DataSavingPath when one has content, otherwise from DataCache, and saves
 * them back through DataCache.
 */
using System;
using UnityEngine;

namespace TalriLia.Analytics
{
	[Serializable]
	public class Data
	{
		public bool FirstLaunch = true;

		public int LaunchNumber = 0;

		public long PlayedSeconds = 0;

		private static Data instance;
		
		public static Data Get
		{
			get
			{
				if (instance == null)
				{
					instance = Load();
				}
				// A failed or empty load leaves instance null, so this second check falls back to
				// defaults.
				if (instance == null)
				{
					instance = new Data();
				}
				return instance;
			}
		}

		public static void Set(Data data)
		{
			instance = data;
		}

		private static Data Load()
		{
			Data data = null;
			try
			{
				string content = FileWrapper.Exists(Config.DataSavingPath) ? FileWrapper.ReadAllText(Config.DataSavingPath) : null;				
				if(!string.IsNullOrEmpty(content))
				{
					FullSerializer.fsData fsData = FullSerializer.fsJsonParser.Parse(content);
					DataCache.Serializer.TryDeserialize(fsData, ref data).AssertSuccessWithoutWarnings();
					// The file is deleted after deserializing, so later loads come from DataCache;
					// if deserializing throws, the file stays in place.
					FileWrapper.Delete(Config.DataSavingPath);
				}
				else
				{
					data = DataCache.LoadData<Data>(Config.DataPrefsName);
				}
			}
			catch(Exception e)
			{
				Debug.LogException(e);
			}
			
			return data;
		}

		public static void Save()
		{
			try
			{
				DataCache.SaveData(Config.DataPrefsName, instance, true);
			}
			catch(Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}
