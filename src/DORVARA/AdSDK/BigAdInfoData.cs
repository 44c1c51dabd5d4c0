using System.Collections.Generic;
using UnityEngine;
using DORVARA.AdSDK;

namespace DORVARA.AdSDK
{
    /// <summary>
    /// One shared instance holds the ad list and the current rotation position.
    /// </summary>
    public class BigAdInfoData
    {
        /// <summary>
        /// 單例
        /// </summary>
        private static BigAdInfoData _inctance;

        /// <summary>
        /// 指定廣告列表.
        /// </summary>
        /// <value>The big as info list.</value>
        public List<BigAdInfo> BigAsInfoList { get; set; }

        /// <summary>
        /// 當前廣告index
        /// </summary>
        private int _currentAdIndex;

        /// <summary>
        /// 當前廣大總數.
        /// </summary>
        /// <value>The ad count.</value>
        public int AdCount
        {
            get
            {
                if (this.BigAsInfoList == null)
                {
                    // -1 means no list has been assigned yet, which is different from 0 for an
                    // empty list.
                    return -1;
                }

                return this.BigAsInfoList.Count;
            }
        }

        /// <summary>
        /// 獲取現在的廣告index.
        /// </summary>
        /// <value>The current ad index.</value>
        public int CurrentAdIndex
        {
            get { return this._currentAdIndex; }
            set
            {
                // Any out-of-range value wraps to 0; with 3 ads, setting 3 gives 0. A null list
                // throws here.
                if (value < 0 || value > this.BigAsInfoList.Count - 1)
                {
                    value = 0;
                }

                this._currentAdIndex = value;
            }
        }

        /// <summary>
        /// 獲取現在當前的廣告.
        /// </summary>
        /// <returns>The ad info.</returns>
        public BigAdInfo CurrentAdInfo()
        {
            // Both -1 and 0 mean there is no ad to show.
            if (this.AdCount <= 0)
            {
                return null;
            }
            return this.BigAsInfoList[this._currentAdIndex];
        }

        /// <summary>
        /// 刷新廣告數據
        /// </summary>
        public void refreshAdInfo()
        {
            // Advances by one and wraps through the setter: with 3 ads, index 2 goes back to 0.
            this.CurrentAdIndex = this._currentAdIndex + 1;
        }

        /// <summary>
        /// 單例化.
        /// </summary>
        /// <value>The inctance.</value>
        public static BigAdInfoData Inctance
        {
            get { return _inctance; }
        }

        static BigAdInfoData()
        {
            // Created eagerly, so Inctance is never null.
            _inctance = new BigAdInfoData();
        }
    }
}
