using DORVARA.AdSDK;
using System;
using UnityEngine;

namespace DORVARA.AdSDK
{
    /// <summary>
    /// 大廣告數據.
    /// </summary>
    public class BigAdInfo
    {
        /// <summary>
        /// The ad image cache name.
        /// 圖片名.
        /// </summary>
        private string _adImageCacheName;

        /// <summary>
        /// 一直都是空值的事件
        /// </summary>
        private static Action<string> es;

        #region 廣告初始化數據，使用這邊賦值，勿使用外部賦值

        public BigAdInfo()
        {
        }

        /// <summary>
        /// Gets or sets the ad name.
        /// 廣告名稱.
        /// </summary>
        /// <value>The ad name.</value>
        public string AdName { get; set; }

        /// <summary>
        /// Gets or sets the ad desc.
        /// 廣告描述.
        /// </summary>
        /// <value>The ad desc.</value>
        public string AdDesc { get; set; }

        /// <summary>
        /// Gets or sets the identifier.
        /// 識別ID.
        /// </summary>
        /// <value>The identifier.</value>
        public string Identifier { get; set; }

        /// <summary>
        /// Gets or sets the base url.
        /// 圖片基礎Url.
        /// </summary>
        /// <value>The base url.</value>
        public string BaseUrl { get; set; }

        /// <summary>
        /// Gets or sets the ad image URL.
        /// 圖片資料夾Url.
        /// </summary>
        /// <value>The ad image URL.</value>
        public string AdImageUrl { get; set; }

        /// <summary>
        /// Gets or sets the name of the ad image.
        /// 圖片資料夾.
        /// </summary>
        /// <value>The name of the ad image.</value>
        public string AdImageName { get; set; }

        /// <summary>
        /// Gets or sets the AD jump URL.
        /// 跳轉網址.
        /// </summary>
        /// <value>The AD jump URL.</value>
        public string ADJumpUrl { get; set; }

        /// <summary>
        /// Gets or sets the name of the ad image cache.
        /// 圖片名.
        /// </summary>
        /// <value>The name of the ad image cache.</value>
        public string AdImageCacheName
        {
            get
            {
                return this._adImageCacheName;
            }
            set
            {
                // The value is not stored as given: it is hashed and compared with the stored
                // name, and a changed name starts an image download.
                this.CheckAdImageUpdrade(value);
            }
        }

        /// <summary>
        /// 確認與圖片版本更新.
        /// </summary>
        /// <param name="imageName">Image name.</param>
        private void CheckAdImageUpdrade(string imageName)
        {
            DORVARACache cache = DORVARACache.CreateCache;
            // One key per ad id, so each ad keeps exactly one stored image name across runs.
            var imageCacheNameKey = "big_ad_image_" + this.Identifier;
            string imageHashName = this.HashImageName(imageName);

            // 如果圖片一樣不進行動作.
            var oldImageCacheName = cache.GetKeyValue<string>(imageCacheNameKey);
            // A matching hash means the file on disk is already the current image, so nothing is
            // deleted or downloaded.
            if (oldImageCacheName != imageHashName)
            {
                #region 清楚舊的圖片

                if (!string.IsNullOrEmpty(oldImageCacheName))
                {
                    // The old file is removed as soon as the name changes, before the new image
                    // has arrived.
                    DORVARAImageFileService.DeleteAdImage(oldImageCacheName);
                }

                #endregion 清楚舊的圖片

                #region 存儲圖片名稱的資訊

                var imageurl = this.BaseUrl + this.AdImageUrl + this.AdImageName;
                DORVARAImageFileService.CreateURLImage(imageurl, imageHashName, response =>
                {
                    // The cache key is written only after a successful download, so a failed
                    // download is tried again the next time this name is assigned.
                    cache.SetKeyValue(imageCacheNameKey, imageHashName);
                    cache.Synchronize();
                    Debug.LogWarning(" AD SDK - big Ad upgrade success, Ad_id = " + this.Identifier);
                }, (string msg) =>
                {
                    Debug.LogWarning(" AD SDK - big Ad upgrade error : " + msg);
                });

                #endregion 存儲圖片名稱的資訊
            }

            // The field takes the new hash at once, so the file it names may not exist yet while
            // the download is pending.
            this._adImageCacheName = imageHashName;
        }

        /// <summary>
        /// 將圖片名稱使用md5加密，解决有些檔名太長錯誤.
        /// </summary>
        /// <returns>The image name.</returns>
        /// <param name="name">Name.</param>
        private string HashImageName(string name)
        {
            // The ad id is part of the hashed text, so two ads both using "1.jpg" get different
            // files; for id "7" the hashed text is "big_ad_image_name_1.jpg7".
            var hashName = DORVARAUtils.GetMD5("big_ad_image_name_" + name + this.Identifier);
            hashName += ".jpg";
            return hashName;
        }

        #endregion 廣告初始化數據，使用這邊賦值，勿使用外部賦值
    }
}
