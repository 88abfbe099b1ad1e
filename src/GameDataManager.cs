/*
 * Saves and loads GameData as Xml in GameData.xml under Unity's persistent data path. Load must
 * run before gameData is read, and Save writes whatever gameData holds at that moment.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// 存档管理：GameData以Xml保存在持久化目录下
/// </summary>
public class GameDataManager : Singleton<GameDataManager>
{
    public GameData gameData;

    string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, "GameData.xml"); }
    }

    public void Save()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        XmlSerializer serializer = new XmlSerializer(typeof(GameData));
        // FileMode.Create empties any existing file, so each save replaces the previous one whole.
        using (FileStream stream = new FileStream(FilePath, FileMode.Create))
        {
            serializer.Serialize(stream, gameData);
        }
    }

    /// <summary>
    /// 读取存档，没有存档时新建数据
    /// </summary>
    public void Load()
    {
        // Without a save file, play starts from fresh GameData instead of failing.
        if (!File.Exists(FilePath))
        {
            gameData = new GameData();
            return;
        }
        XmlSerializer serializer = new XmlSerializer(typeof(GameData));
        using (FileStream stream = new FileStream(FilePath, FileMode.Open))
        {
            gameData = (GameData)serializer.Deserialize(stream);
        }
    }
}
