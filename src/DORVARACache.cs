using System.Collections.Generic;
using UnityEngine;
using MiniJSON;


/// <summary>
/// A key/value store kept in memory and saved as one JSON file under AdSdkUtil.CacheFilePath.
/// </summary>
public class DORVARACache
{
    private static DORVARACache Cache;
    private Dictionary<string, object> jsonIdict = new Dictionary<string, object>();
    private string jsonString;
    private string filePath;
    private static DORVARACache createCache;

    public DORVARACache()
    {
        this.SetFilePath();
    }

    /// <summary>
    /// CreateCache returns this single shared instance rather than making a new one; any other
    /// instance reloads from the same file.
    /// </summary>
    static DORVARACache()
    {
        Cache = new DORVARACache();
    }

    public static DORVARACache CreateCache
    {
        get
        {
            return Cache;
        }
    }

    private void SetFilePath()
    {
        this.SetFilePath(string.Empty);
        // The path must be set before Init, because Init reads the file at that path.
        this.Init();
    }

    /// <summary>
    /// 初始化檔案，以及數據解析.
    /// </summary>
    private void Init()
    {
        this.jsonString = this.loadJsonString();

        if (string.IsNullOrEmpty(this.jsonString))
        {
            Debug.Log("AD SDK content is null");
        }
        else
        {
            // Content that is not a JSON object leaves the store empty, and the next save rewrites
            // the file.
            this.jsonIdict = Json.Deserialize(this.jsonString) as Dictionary<string, object> ?? this.jsonIdict;
            Debug.Log("AD SDK Initialize the success");
        }
    }

    /// <summary>
    /// Sets the name of the file.
    /// </summary>
    /// <param name="fileName">File name.</param>
    private void SetFilePath(string fileName)
    {
        if (string.IsNullOrEmpty(fileName))
        {
            fileName = "AD_SDK_JSON";
        }
        this.filePath = System.IO.Path.Combine(DORVARA.AdSDK.AdSdkUtil.CacheFilePath, fileName);
    }

    private string loadJsonString()
    {
        return DORVARAFile.LoadFile(this.filePath);
    }

    private object findKeyValue(string key)
    {
        return this.jsonIdict[key];
    }

    private void save()
    {
        // The whole dictionary is rewritten on every save.
        string jsonString = Json.Serialize(this.jsonIdict);
        DORVARAFile.saveFile(this.filePath, jsonString);
    }

    /// <summary>
    /// 設定NSUserDefault KeyValue.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="value">Value.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public void SetKeyValue<T>(string key, T value)
    {
        // Only memory changes here; nothing reaches disk until Synchronize.
        if (!this.jsonIdict.ContainsKey(key))
        {
            this.jsonIdict.Add(key, value);
        }
        else
        {
            this.jsonIdict[key] = value;
            Debug.LogWarning("AD SDK Key already exists, will cover before the value");
        }
    }

    /// <summary>
    /// NSUserDefault get value.
    /// </summary>
    /// <returns>The key value.</returns>
    /// <param name="key">Key.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public T GetKeyValue<T>(string key)
    {
        if (this.jsonIdict.ContainsKey(key))
        {
            // The cast must match the stored type exactly; values reloaded through MiniJSON come
            // back as string, long, double or bool.
            return (T)this.jsonIdict[key];
        }
        else
        {
            Debug.LogWarning("AD SDK the Key is not present, will return false");
            // A missing key gives default(T), which is null for string.
            return default(T);
        }
    }

    /// <summary>
    /// 試著獲取Key的Value.
    /// </summary>
    /// <returns><c>true</c>, if get key value was tryed, <c>false</c> otherwise.</returns>
    /// <param name="key">Key.</param>
    /// <param name="value">Value.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public bool TryGetKeyValue<T>(string key, out T value)
    {
        value = default(T);
        if (this.jsonIdict.ContainsKey(key))
        {
            value = (T)this.jsonIdict[key];
            return true;
        }

        return false;
    }

    /// <summary>
    /// 储存文件.
    /// </summary>
    public void Synchronize()
    {
        this.save();
    }

}
