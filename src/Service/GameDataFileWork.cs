using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace Service
{
	/// <summary>
	/// Reads and writes the save file. GameData and its nested classes are [Serializable], so all
	/// their fields are kept, the private ones too.
	/// </summary>
	public class GameDataFileWork
	{
		private const string FILE_NAME = "gamedata.json";

		private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new DefaultContractResolver { IgnoreSerializableAttribute = false },
			Formatting = Formatting.Indented
		};

		private string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
		}

		/// <summary>
		/// Without a save a new game is made and saved at once, so the screen resolution it records
		/// as the initial one stays the first one.
		/// </summary>
		public GameData LoadGameData()
		{
			if (File.Exists(FilePath))
			{
				return JsonConvert.DeserializeObject<GameData>(File.ReadAllText(FilePath), settings);
			}
			GameData data = new GameData();
			data.resetToDefaults();
			SaveGameData(data);
			return data;
		}

		public void SaveGameData(GameData data)
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(data, settings));
		}
	}
}
