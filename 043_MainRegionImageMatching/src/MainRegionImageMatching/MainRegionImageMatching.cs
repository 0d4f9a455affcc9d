/*
 * Wraps the region matching engine inherited from MainRegionImageMatchingLow with start, stop,
 * result and shutdown calls. start checks that the base is ready and that regions are loaded, then
 * begins monitoring. stop switches the timer off, getResulet reads and resets the warning light's
 * color, and end drops the engine's parts and forces a garbage collection.
 */
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.ImagePreProcessing80;
using Peldador.TransApplet80.ImageProcessing80;
using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.TransAppletParameters;
using PanelToImage;
using System;
using System.Drawing;
using System.Windows.Forms;
namespace MainRegionImageMatching
{
    /// <summary>
    /// 用于区域图像匹配：一般情况下区域匹配
    /// </summary>
    public class MainRegionImageMatching : MainRegionImageMatchingLow
    {
        //构造函数////////////修改：5/8/2014
        /// <summary>
        /// 默认构造函数
        /// </summary>
        /// <param name="panel1"></param>
        /// <param name="alertDir"></param>
        /// <param name="samp1edir1"></param>
        /// <param name="imageOutputFolder"></param>
        /// <param name="dataDir"></param>
        /// <param name="outputFile"></param>
        /// <param name="Parent"></param>
        /// <param name="r"></param>
        public MainRegionImageMatching(Panel panel1, string alertDir, string samp1edir1, string imageOutputFolder,
            string dataDir, string outputFile, Point Parent, RichTextBox r)
            : base(panel1, alertDir, samp1edir1, imageOutputFolder, dataDir, outputFile, Parent, r)
        {
            
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="panel1"></param>
        /// <param name="alertDir"></param>
        /// <param name="samp1edir1"></param>
        /// <param name="imageOutputFolder"></param>
        /// <param name="dataDir"></param>
        /// <param name="outputFile"></param>
        /// <param name="Parent"></param>
        /// <param name="r"></param>
        public MainRegionImageMatching(Panel panel1, string alertDir, string samp1edir1, string imageOutputFolder,
            string dataDir, string outputFile, Point Parent, RichTextBox r,
            int FaultTolerancescale, int Blurring, int Sensitivity, int Threshold)
            : base(panel1, alertDir, samp1edir1, imageOutputFolder, dataDir, outputFile, Parent, r, FaultTolerancescale, Blurring, Sensitivity, Threshold)
        {
            
        }
        //属性及方法////////////修改：5/8/2014
        /// <summary>
        /// 启动区域匹配模式,只有启动后界面上才有图片显示
        /// </summary>
        /// <returns></returns>
        public bool start()
        {
            // Both guards must pass before anything is monitored. A false return means monitoring
            // was not started.
            if(!canstart)
            {
                return false;
            }
            if (points.thisNumRegion == 0)
            {
                h80.appendLine("请先载入区域定位！");
                return false;
            }
            h80.setLine(points.thisNumRegion + "  regions!");
            // j is set back to zero before monitor runs, so each start begins with j at zero
            // whatever an earlier run left in it.
            lm_mr_4in1.j = 0;
            lm_mr_4in1.monitor(points.AreaNumber + 6);
            return true;
        }
        /// <summary>
        /// 结束区域匹配模式
        /// </summary>
        /// <returns></returns>
        public bool stop()
        {
            // The timer and the timer6_Enabled flag are cleared together, which keeps the flag in
            // step with the timer's real state.
            timer6.Enabled = false;
            timer6_Enabled = false;
            return true;
        }
        /// <summary>
        /// 返回匹配的结果
        /// </summary>
        /// <returns></returns>
        public bool getResulet()
        {
            // When there is no picture box there is nothing to read, and the result counts as
            // true.
            if (getPictureBox() == null)
            {
                return true;
            }
            // A red box is switched back to green before false is returned, so reading a red
            // result consumes it. The next call returns true unless something sets the color to
            // red again.
            if (getPictureBox().BackColor == System.Drawing.Color.Red)
            {
                getPictureBox().BackColor = Color.Green;
                return false;
            }
            return true;
        }
        /// <summary>
        /// 关闭释放机器人内存
        /// </summary>
        public void end()
        {
            h80 = null;
            try
            {
                script = null;
                pictureBoxWarningLight = null;
                lv63 = null;
                lm_mr_4in1 = null;
            }
            catch(Exception ex)
            {

            }
            timer6.Enabled = false;
            timer6_Enabled = false;
            // The collection is forced only after the fields have been cleared, so objects they
            // last referenced can be reclaimed right away.
            System.GC.Collect();
        }
    }
}
