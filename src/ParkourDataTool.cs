/*
 * Key-value store persisted in PlayerPrefs. All values live in one dictionary, which is
 * binary-serialized, Base64-encoded and written under the single key StorageData. The static
 * constructor loads it before first use. Every Set call rewrites the whole dictionary at once,
 * while DeleteKey and DeleteAll change only memory until the next Save. Getters cast stored
 * objects back to the requested type and return the default when a key is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class ParkourDataTool
{
    /// <summary>
    /// Values are stored boxed, so each getter must be called with the same type the value was set
    /// with.
    /// </summary>
    private static Dictionary<string, object> storageData;

    static ParkourDataTool()
    {
        Load();
    }

    public static void SetString(string key, string value)
    {
        storageData[key] = value;
        Save();
    }

    public static void SetInt(string key, int value)
    {
        storageData[key] = value;
        Save();
    }

    public static void SetFloat(string key, float value)
    {
        storageData[key] = value;
        Save();
    }

    public static void SetBool(string key, bool value)
    {
        storageData[key] = value;
        Save();
    }

    public static void SetByteArray(string key, params byte[] value)
    {
        storageData[key] = value;
        Save();
    }

    public static void SetObject(string key, object value)
    {
        // Load reads only the types StorageBinder allows, so a value holding any other type is
        // refused here, before it reaches the saved data and stops every later load.
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        binaryFormatter.Binder = new StorageBinder();
        using (MemoryStream memoryStream = new MemoryStream())
        {
            binaryFormatter.Serialize(memoryStream, value);
            memoryStream.Position = 0;
            binaryFormatter.Deserialize(memoryStream);
        }
        storageData[key] = value;
        Save();
    }

    /// <summary>
    /// GetString returns ToString() of whatever is stored, so it works on values of any type, not
    /// only strings.
    /// </summary>
    public static string GetString(string key, string defaultValue = "")
    {
        if (storageData.ContainsKey(key))
            return storageData[key].ToString();
        else
            return defaultValue;
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        // The unboxing cast needs the exact type: a key saved with SetFloat and read through
        // GetInt throws InvalidCastException instead of converting.
        if (storageData.ContainsKey(key))
            return (int)storageData[key];
        else
            return defaultValue;
    }

    public static float GetFloat(string key, float defaultValue = 0.0f)
    {
        if (storageData.ContainsKey(key))
            return (float)storageData[key];
        else
            return defaultValue;
    }

    public static bool GetBool(string key, bool defaultValue = false)
    {
        if (storageData.ContainsKey(key))
            return (bool)storageData[key];
        else
            return defaultValue;
    }

    public static byte[] GetByteArray(string key, byte[] defaultValue = null)
    {
        if (storageData.ContainsKey(key))
            return (byte[])storageData[key];
        else
            return defaultValue;
    }

    public static object GetObject(string key, object defaultValue = null)
    {
        if (storageData.ContainsKey(key))
            return storageData[key];
        else
            return defaultValue;
    }

    public static bool HasKey(string key)
    {
        return storageData.ContainsKey(key);
    }

    public static void DeleteKey(string key)
    {
        // The key is removed from memory only; it stays in PlayerPrefs until a later Save writes
        // the dictionary again.
        storageData.Remove(key);
    }

    public static void DeleteAll()
    {
        // This is likewise unsaved until the next Save.
        storageData = new Dictionary<string, object>();
    }

    public static void Save()
    {
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        using (MemoryStream memoryStream = new MemoryStream())
        {
            binaryFormatter.Serialize(memoryStream, storageData);
            // Base64 turns the binary bytes into text that PlayerPrefs.SetString can hold.
            PlayerPrefs.SetString("StorageData", Convert.ToBase64String(memoryStream.ToArray()));
        }
    }

    public static void Load()
    {
        if (PlayerPrefs.HasKey("StorageData"))
        {
            // FromBase64String throws FormatException on text that is not valid Base64, and
            // Deserialize throws when the binder refuses a type, so a damaged entry stops the
            // load.
            byte[] data = Convert.FromBase64String(PlayerPrefs.GetString("StorageData"));
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Binder = new StorageBinder();
            using (MemoryStream memoryStream = new MemoryStream(data))
            {
                storageData = binaryFormatter.Deserialize(memoryStream) as Dictionary<string, object>;
            }
        }
        else
        {
            storageData = new Dictionary<string, object>();
        }
    }

    /// <summary>
    /// 只允许反序列化存档中使用的基础类型和泛型集合
    /// </summary>
    private class StorageBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Accepts only mscorlib types: any generic collection (such as the dictionary itself
            // and the List<string> values), string, int, float, bool, byte, byte arrays and
            // object. Every other type, including any from other assemblies, is refused.
            bool allowed = assemblyName != null && assemblyName.StartsWith("mscorlib")
                && (typeName.StartsWith("System.Collections.Generic.")
                    || typeName == "System.String" || typeName == "System.Int32"
                    || typeName == "System.Single" || typeName == "System.Boolean"
                    || typeName == "System.Byte" || typeName == "System.Byte[]"
                    || typeName == "System.Object");
            if (!allowed)
                throw new SerializationException("Unexpected type in storage data: " + typeName);
            return Type.GetType(typeName + ", " + assemblyName);
        }
    }
}
