namespace DORVARA
{
    public enum TouchType
    {
        OneFingerTouch = 0,         // 单指点击
        TowFingerTouch = 1,         // 双指点击
        OneFingerMove = 2,          // 单指滑动
        TowFingerMove = 3,          // 双指滑动
        /// <summary>
        /// Shake and Undefined take the implicit values 4 and 5, after TowFingerMove.
        /// </summary>
        Shake,                      // 摇晃
        Undefined,                  // 没有确定
    }
}
