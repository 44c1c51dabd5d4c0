using System;
using System.IO;
using DORVARA;
using UnityEngine;
/// <summary>
/// DORVARA AD of the image service class.
///
/// Dorvara array ad image of the service.
/// </summary>
public class DORVARAImageFileService
{
    public DORVARAImageFileService()
    {
    }

    /// <summary>
    /// Gets the path of the file.
    /// </summary>
    /// <param name="fileName">File name.</param>
    private static string GetFilePath(string fileName)
    {
        // Images share one folder with the cache JSON file, AdSdkUtil.CacheFilePath.
        return Path.Combine(DORVARA.AdSDK.AdSdkUtil.CacheFilePath, fileName);
    }

    /// <summary>
    /// 直接輸入URL網址建立成Image檔案.
    /// </summary>
    /// <param name="url">URL.</param>
    /// <param name="imageName">Image name.</param>
    public static void CreateURLImage(string url, string imageName, Action<HttpResponse> successAction, Action<string> failAction)
    {
        HttpService request = new HttpService();
        // A plain GET with no parameters; the body is taken as raw image bytes.
        request.Request(url, null, "GET", response =>
        {
            // 该处是处理返回后的事情
            try
            {
                #region 成功後實作
                //把圖片資料轉換成Byte[]
                if (response.Data != null)
                {
                    // successAction runs only when the file is there; the cache key is set from it.
                    // A file already under that name is kept, and a failed write goes to failAction.
                    if (DORVARAFile.createImgFile(GetFilePath(imageName), response.Data) || imgExists(imageName))
                    {
                        Debug.Log(" AD SDK - image write success ");
                        successAction(response);
                    }
                    else
                    {
                        failAction(" AD SDK - Picture write failure ");
                    }
                }
                else
                {
                    // An empty body calls neither successAction nor failAction, so the caller's
                    // stored name stays unchanged.
                    Debug.LogWarning("Loading Image From Remote Error!");
                    Debug.LogError(" AD SDK - The url to access failure, there is no image data ");
                }
                #endregion
            }
            catch (NullReferenceException e)
            {
                // Only NullReferenceException is caught here; any other exception from the write
                // or from successAction propagates.
                Debug.LogError(" AD SDK - Picture write failure ");
            }
        }, (String msg, Exception ex) =>
        {
            // failAction runs before the error is logged.
            failAction(msg);
            Debug.LogError(" AD SDK - image write failure ");
        });
      
    }

    /// <summary>
    /// Deletes the ad image.
    /// </summary>
    /// <param name="imageName">Image name.</param>
    public static void DeleteAdImage(string imageName)
    {
        DORVARAFile.deleteImgFile(GetFilePath(imageName));
    }

    /// <summary>
    /// Reads the image.
    /// </summary>
    /// <returns>The image.</returns>
    /// <param name="name">Name.</param>
    public static Texture2D ReadImage(string name)
    {
        Debug.Log(" AD SDK Load Big Ad Image name = " + name);
        // The 500x500 size is only a starting size; Texture2D.LoadImage resizes the texture to the
        // decoded image.
        Texture2D texture = new Texture2D(500, 500);
        var path = DORVARAImageFileService.GetFilePath(name);
        // ReadAllBytes throws when the file is missing; imgExists tells whether it is there.
        var data = System.IO.File.ReadAllBytes(path);
        texture.LoadImage(data);
        return texture;
    }

    /// <summary>
    /// Determines if is img exists the specified fileName.
    /// </summary>
    /// <returns><c>true</c> if is img exists the specified fileName; otherwise, <c>false</c>.</returns>
    /// <param name="fileName">File name.</param>
    public static bool imgExists(string fileName) {
        var path = GetFilePath(fileName);
        return DORVARAFile.FileExists(path);
    }
}
