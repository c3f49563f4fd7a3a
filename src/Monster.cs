/*
 * Monster holds one monster's stats. MonsterList wraps a list of them, since JsonUtility reads and
 * writes a root object. Read parses the bundled Resources text Json/Monster. ReadPersistent reads
 * Monster.json from the persistent data folder, creating it from the bundled text the first time.
 * SaveToPersistent overwrites that file.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
[System.Serializable]
public class Monster
{
    public string id;
    public string name;
    public string name2;
    public int hp;
    public int atk;
    public int def;
    public int coin;
    public int exp;
    public int addDamage;
    public float addDamagePercent;
    public Monster(string id,string name, string name2, int hp, int atk, int def, int coin, int exp, int addDamage, float addDamagePercent)
    {
        this.id = id;
        this.name = name;
        this.name2 = name2;
        this.hp = hp;
        this.atk = atk;
        this.def = def;
        this.coin = coin;
        this.exp = exp;
        this.addDamage = addDamage;
        this.addDamagePercent = addDamagePercent;
    }
}

/// <summary>
/// 怪物
/// </summary>
[System.Serializable]
public class MonsterList 
{
    /// <summary>
    /// The JSON root must have a field named list for the monsters to be read.
    /// </summary>
    public List<Monster> list;

    public MonsterList(List<Monster> l)
    {
        list = l;
    }

    /// <summary>
    /// 读取怪物
    /// </summary>
    public static List<Monster> Read()
    {
        TextAsset monster = Resources.Load<TextAsset>("Json/Monster");
        return JsonUtility.FromJson<MonsterList>(monster.text).list;
    }

    public static List<Monster> ReadPersistent()
    {
        string path = Application.persistentDataPath + "/Monster.json";
        string text;
        // Once the file exists it is always preferred over the bundled asset, so data written by
        // SaveToPersistent is what later reads return.
        if (File.Exists(path))
        {
            StreamReader sr = new StreamReader(path);
            text = sr.ReadToEnd();
            sr.Close();
            return JsonUtility.FromJson<MonsterList>(text).list;
        }
        else
        {
            TextAsset monster = Resources.Load<TextAsset>("Json/Monster");
            text = monster.text;
            // The bundled text is copied unchanged, so the next call reads the file instead of the
            // asset.
            StreamWriter sw = new StreamWriter(Application.persistentDataPath + "/Monster.json");
            sw.Write(text);
            sw.Close();
            return JsonUtility.FromJson<MonsterList>(text).list;
        }

    }

    public static void SaveToPersistent(List<Monster> l)
    {
        // StreamWriter opened on a path replaces any existing file rather than appending to it.
        string json = JsonUtility.ToJson(new MonsterList(l));
        StreamWriter sw = new StreamWriter(Application.persistentDataPath + "/Monster.json");
        sw.Write(json);
        sw.Close();

    }


}
