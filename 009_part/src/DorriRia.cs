//命名空间
namespace DorriRia
{
    public class DorriRia
    {
        #region 变量声明
        
        public string currentPath;
        /// <summary>
        /// Stays -1 until setPlayHandle is called; DHCapturePicture passes whatever value is stored
        /// here.
        /// </summary>
        private int playHandle = -1;

        #endregion


        #region 构造函数


        public DorriRia()
        {

        }
        /// <summary>
        /// 设置播放Handle
        /// </summary>
        /// <param name="playHandle1"></param>
        public void setPlayHandle(int playHandle1)
        {
            playHandle = playHandle1;
        }
        #endregion

        /// <summary>
        /// 抓图
        /// </summary>
        /// <param name="savpath"></param>
        /// <returns>是否成功</returns>
        public bool DHCapturePicture(string savpath)
        {
            try
            {
                // Set before the capture call, so it keeps savpath even when the capture throws.
                currentPath = savpath;
                // The result here is true whenever this call does not throw.
                DHNetSDK.DHClient.DHCapturePicture(playHandle, savpath);
                return true;
            }
            catch
            {

                // Any exception becomes false, with no detail kept.
                return false;
            }
        }
    }
}
