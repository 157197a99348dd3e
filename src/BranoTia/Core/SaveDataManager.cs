using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using BranoTia.SubmarineSlots.Core;

namespace BranoTia.Core
{   
    ///<summary>
    ///Abstraction layer for handling save data.  Does not implement any caching or smart loading routines.
    ///Currently saves objects to JSON in Application.persistantDataPath.  Backend could easily be swapped and
    ///nothing outsode of this class should have to worry about it.
    ///</summary>
    public class SaveDataManager
    {
        private string _savePath = "";

        /// <summary>
        /// The data path is read once here. All files go under it as key plus ".json".
        /// </summary>
        public SaveDataManager()
        {
            _savePath = Application.persistentDataPath;
        }

        /// <summary>
        /// Checks only for a file. Player data is saved to the online account instead, so this does
        /// not reflect it.
        /// </summary>
        public bool HasData(string key)
        {
            return File.Exists(GetSavePath(key));
        }

        public bool SaveData(string key, object data)
        {
            string path = GetSavePath(key);
            string serialData = SerializeData(data);

            // Only Save player Data to Combu instead of file
            if(data.GetType() == typeof(PlayerSaveData))
            {
                LocalGame.playerManager.playerInfo.SaveSerialzedData(serialData);
            }
            else
            {
                // Returns true without checking the write. Exceptions from File.WriteAllText
                // propagate to the caller.
                File.WriteAllText(path, serialData);
            }

            return true;
        }

        public T LoadData<T>(string key)
        {
            string path = GetSavePath(key);
            string jsonData = string.Empty;


            //for early TestFlight Build only, Character is saved to Combu instead of local storage
            if(typeof(T) == typeof(PlayerSaveData))
            {
                // Get Save Data from Combu (but not if it's null)
                CombuDemoUser localUser = (CombuDemoUser)Combu.CombuManager.localUser;
                // The key argument is ignored for player data. It always reads the
                // "subs_character" entry.
                string loadKey = string.Format("{0}character", "subs_");
                string customData = localUser?.customData[loadKey]?.ToString();
                jsonData = (!string.IsNullOrEmpty(customData)) ? customData : string.Empty;

                Debug.LogFormat("Loaded persistent player data:{0}", jsonData);
            }
            //Standard;  Just load data from file
            else if(File.Exists(path))
            {
                jsonData = File.ReadAllText(path);

                Debug.LogFormat("Loading {0} from path: {1}", key, path);
            }


            if(!string.IsNullOrEmpty(jsonData))
            {
                return JsonConvert.DeserializeObject<T>(jsonData);
            }

            // No data, or an empty string, yields default(T), which is null for reference types.
            return default(T);
        }

        private string GetSavePath(string key)
        {
          // The key becomes a file name, so it must be a valid file name on the device.
          return Path.Combine(_savePath, key + ".json");
        }

        private string SerializeData(object data)
        {
          return JsonConvert.SerializeObject(data, Formatting.Indented);
        }
    }
}
