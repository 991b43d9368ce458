/*
 * Static helpers that save, delete and load one serialized object for each SavingAssets. All three
 * build the same path. Application.persistentDataPath is joined to GameControl.currentDir by plain
 * string concatenation, then combined with ISubFolder. The file is named ISaveID plus ".tortevo".
 * Saving creates the folder and overwrites the file. Loading returns a LoadDataCallback holding a
 * success flag and the data. Failures are logged or flagged rather than thrown.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;
namespace SavingSystem
{
    public class SaveSystem : MonoBehaviour
    {
        static SaveSystem Instance;
        internal static void SaveData(SavingAssets saveAsset)
        {
            // currentDir is appended without a separator, so it must carry its own. Example:
            // persistentDataPath "/p" plus "/slot1", combined with "Levels", gives
            // "/p/slot1/Levels".
            string pathFolder = Path.Combine(Application.persistentDataPath + GameControl.currentDir, saveAsset.ISubFolder);

            if (!Directory.Exists(pathFolder))
                Directory.CreateDirectory(pathFolder);
            try
            {
                BinaryFormatter formatter = new BinaryFormatter();

                using FileStream file = new FileStream(pathFolder + "/" + saveAsset.ISaveID + ".tortevo", FileMode.Create);

                // BinaryFormatter must be able to serialize whatever object IGetAttributes
                // returns. A serialization failure lands in the catch below and is only logged.
                object data = saveAsset.IGetAttributes();

                formatter.Serialize(file, data);
                file.Close();
            }
            catch (System.Exception e)
            {
                Debug.LogError("Error Loading Save " + e);
            }
        }
        internal static void DeleteData(SavingAssets saveAsset)
        {
            string pathFolder = Path.Combine(Application.persistentDataPath + GameControl.currentDir, saveAsset.ISubFolder);

            string path = pathFolder + "/" + saveAsset.ISaveID + ".tortevo";

            // If the save file does not exist, nothing happens and no error is reported.
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        internal static LoadDataCallback LoadData(SavingAssets saveAsset)
        {
            string pathFolder = Path.Combine(Application.persistentDataPath + GameControl.currentDir, saveAsset.ISubFolder);

            string path = pathFolder + "/" + saveAsset.ISaveID + ".tortevo";

            LoadDataCallback saveData = new LoadDataCallback();

            if (File.Exists(path))
            {
                try
                {
                    // Set to true before reading. If opening or deserializing throws, the catch
                    // resets it to false, and data is left at whatever LoadDataCallback starts
                    // with.
                    saveData.loadSuccess = true;
                    BinaryFormatter formatter = new BinaryFormatter();
                    using FileStream file = new FileStream(path, FileMode.Open);
                    saveData.data = formatter.Deserialize(file);
                    file.Close();
                }
                catch (System.Exception)
                {
                    saveData.loadSuccess = false;
                }
            }
            else
            {
                saveData.loadSuccess = false;
                Debug.Log("save file not found" + path);
            }
            return saveData;
        }
    }
}
