using System;
using System.IO;
using UnityEngine;

/// <summary>
/// 這裡的操作是在准備好AD後才能執行
///
/// 管理檔案的製作，內容存取以及刪除.
/// </summary>
 public class DORVARAFile
{
    public DORVARAFile()
    {
    }

    /// <summary>
    /// 讀取檔案.
    /// </summary>
    /// <returns>The file.</returns>
    /// <param name="filePath">File path.</param>
    public static string LoadFile(string filePath)
    {
        string jsonStr = string.Empty;

        try
        {
            // A read failure of any kind returns an empty string, the same result as a new, empty
            // file.
            if (File.Exists(filePath))
            {
                jsonStr = File.ReadAllText(filePath);
                return jsonStr;
            }
            else
            {
                // A missing file is created empty, so the first run returns an empty string.
                CreateFile(filePath);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(" AD SDK Not Fount the path , please set path ");
            return string.Empty;
        }

        return jsonStr;
    }

    /// <summary>
    /// 創建一個檔案.
    /// </summary>
    /// <returns>The file.</returns>
    /// <param name="filePath">File path.</param>
    public static void CreateFile(string filePath)
    {
        FileInfo fi = new FileInfo(filePath);
        // File.Create would truncate an existing file, so it runs only when the file is absent.
        if (!fi.Exists)
        {
            FileStream fs = System.IO.File.Create(filePath);
            fs.Flush();
            fs.Close();
        }
    }

    /// <summary>
    /// 存儲檔案.
    /// </summary>
    /// <param name="filePath">File path.</param>
    /// <param name="content">Content.</param>
    public static void saveFile(string filePath, string content)
    {
        try
        {
            // The false argument overwrites the file instead of appending to it.
            using (StreamWriter mWriter = new StreamWriter(filePath, false))
            {
                mWriter.Write(content);
            }
            Debug.Log(" AD SDK - Save the file successfully  ");
        }
        catch (Exception e)
        {
            Debug.LogError(" AD SDK - Save the file Failed , the path = " + filePath);
        }
    }

    /// <summary>
    /// 創建檔案.
    /// </summary>
    /// <returns><c>true</c>, if file was created, <c>false</c> otherwise.</returns>
    /// <param name="path">Path.</param>
    /// <param name="content">Content.</param>
    public static bool createImgFile(string path, byte[] content)
    {
        // Existing files are never overwritten; a changed image gets a new hashed name, and the
        // old file is deleted separately.
        if (File.Exists(path))
        {
            Debug.LogError(" AD SDK - The file name already exists, File storage failure ");
            return false;
        }

        try
        {
            // A null content array throws here, before the file is created, and is reported as a
            // write failure with false.
            int count = content.Length;
            using (FileStream fs = File.Create(path))
            {
                fs.Write(content, 0, count);
            }
            Debug.Log(" AD SDK - create the file successfully ");
            return true;
        }
        catch (Exception e)
        {
            Debug.LogError(" AD SDK - Write to file failed, the path = " + path);
            // The file did not exist before, so a partly written one is removed.
            if (File.Exists(path)) File.Delete(path);
            return false;
        }
    }

    /// <summary>
    /// 刪除檔案.
    /// </summary>
    /// <returns><c>true</c>, if img file was deleted, <c>false</c> otherwise.</returns>
    /// <param name="path">Path.</param>
    public static bool deleteImgFile(string path)
    {
        // A missing file returns false without throwing.
        if (File.Exists(path))
        {
            try
            {
                File.Delete(path);
                Debug.Log(" AD SDK - delete the file successfully ");
                return true;
            }
            catch (Exception e)
            {
                Debug.LogError(" AD SDK - delete the file failed , the path = " + path);
                return false;
            }
        }
        else
        {
            Debug.Log(" AD SDK - the file does not exist, Delete failed ");
            return false;
        }
    }

    /// <summary>
    /// Checks the file existence.
    /// </summary>
    /// <returns><c>true</c>, if file existence was checked, <c>false</c> otherwise.</returns>
    /// <param name="path">Path.</param>
    public static bool FileExists(string path) {

        if (System.IO.File.Exists(path))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

}
