/*
 * Stores and loads level, player, ammo and language data as BinaryFormatter files in
 * Application.persistentDataPath, with one fixed file name per kind. Each save builds a data
 * object from a component and overwrites its file. Each load returns null when the file is absent
 * and reads through save_binder, which limits the types the stream may name. The save and load
 * methods for a kind must agree on file name and data class.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public static class save_system
{
    /// <summary>
    /// BinaryFormatter calls this for each type named in the stream; it resolves the type and, for
    /// arrays, checks the element type.
    /// </summary>
    sealed class save_binder : SerializationBinder
    {
        public override System.Type BindToType(string assemblyName, string typeName)
        {
            System.Type type = System.Type.GetType(typeName + ", " + assemblyName);
            System.Type element = type != null && type.IsArray ? type.GetElementType() : type;

            // Accepts primitives, string, the four data classes, and arrays of these. A data class
            // field of any other type, such as a List or a nested class, makes loading throw.
            if (element != null && (element.IsPrimitive || element == typeof(string) || element == typeof(level_data) || element == typeof(player_data) || element == typeof(ammo_data) || element == typeof(language_data)))
            {
                return type;
            }

            // The load methods do not catch this exception, so it reaches their caller.
            throw new SerializationException("Unexpected type in save file: " + typeName);
        }
    }

    /// <summary>
    /// FileMode.Create truncates an existing level_data.txt, so each save replaces the previous
    /// one.
    /// </summary>
    public static void save_level(解锁关卡 box)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        string path = Application.persistentDataPath + "/level_data.txt";
        FileStream stream = new FileStream(path, FileMode.Create);
        level_data data = new level_data(box);
        formatter.Serialize(stream, data);
        stream.Close();
    }

    /// <summary>
    /// Returns null when no file exists; the "as" cast also yields null if the stream's root object
    /// is of a different type.
    /// </summary>
    public static level_data load_level()
    {
        string path = Application.persistentDataPath + "/level_data.txt";
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new save_binder();
            using FileStream stream = new FileStream(path, FileMode.Open);

            level_data data = formatter.Deserialize(stream) as level_data;
            stream.Close();
            

            return data;

            
        }
        else
        {
            // A missing file is only logged, so callers must handle the null result.
            Debug.Log("save file not found in " + path);
            return null;
        }
    }

    /// <summary>
    /// Same pattern as save_level, writing player_data.txt from the player component.
    /// </summary>
    public static void save_player(玩家控制 player)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        string path = Application.persistentDataPath + "/player_data.txt";
        FileStream stream = new FileStream(path, FileMode.Create);
        player_data data = new player_data(player);
        formatter.Serialize(stream, data);
        stream.Close();
    }

    /// <summary>
    /// Mirrors load_level for player_data.txt, with the same null results.
    /// </summary>
    public static player_data load_player()
    {
        string path = Application.persistentDataPath + "/player_data.txt";
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new save_binder();
            using FileStream stream = new FileStream(path, FileMode.Open);

            player_data data = formatter.Deserialize(stream) as player_data;
            stream.Close();

            return data;


        }
        else
        {
            Debug.Log("save file not found in " + path);
            return null;
        }
    }

    /// <summary>
    /// Writes ammo_data.txt from a shooting component, replacing any earlier file.
    /// </summary>
    public static void save_ammo(shooting player)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        string path = Application.persistentDataPath + "/ammo_data.txt";
        FileStream stream = new FileStream(path, FileMode.Create);
        ammo_data data = new ammo_data(player);
        formatter.Serialize(stream, data);
        stream.Close();
    }

    /// <summary>
    /// Mirrors load_level for ammo_data.txt.
    /// </summary>
    public static ammo_data load_ammo()
    {
        string path = Application.persistentDataPath + "/ammo_data.txt";
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new save_binder();
            using FileStream stream = new FileStream(path, FileMode.Open);

            ammo_data data = formatter.Deserialize(stream) as ammo_data;
            stream.Close();

            return data;


        }
        else
        {
            Debug.Log("save file not found in " + path);
            return null;
        }
    }

    /// <summary>
    /// Writes Language_data.txt; this capital L must match the loader on case-sensitive file
    /// systems.
    /// </summary>
    public static void save_Language(语言切换 button)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        string path = Application.persistentDataPath + "/Language_data.txt";
        FileStream stream = new FileStream(path, FileMode.Create);
        language_data data = new language_data(button);
        formatter.Serialize(stream, data);
        stream.Close();
    }

    /// <summary>
    /// Mirrors the other loaders for Language_data.txt, returning null when the file is absent.
    /// </summary>
    public static language_data load_Language()
    {
        string path = Application.persistentDataPath + "/Language_data.txt";
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new save_binder();
            using FileStream stream = new FileStream(path, FileMode.Open);

            language_data data = formatter.Deserialize(stream) as language_data;
            stream.Close();


            return data;


        }
        else
        {
            Debug.Log("save file not found in " + path);
            return null;
        }
    }

}
