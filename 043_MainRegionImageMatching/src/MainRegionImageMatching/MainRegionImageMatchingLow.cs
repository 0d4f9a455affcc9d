/*
 * Sets up the panel-capture and signature-matching context that the live monitor classes reach
 * through their f field. Either constructor stores the folders, creates any that are missing,
 * wires timer6's Tick to timer6_Tick and runs init, whose result becomes canstart; any exception
 * sets canstart false. init builds the TransApplet engine in script, the helper objects, the panel
 * grabber lv63 and the four-in-one monitor. It then sets the signature type and neural-filter
 * parameters, using either fixed values or the caller's. Each tick, from the Forms timer or called
 * directly, runs one pass of lm_mr_4in1.
 */
using Peldador.TransApplet80.EntryPoint80;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.ImagePreProcessing80;
using Peldador.TransApplet80.ImageProcessing80;
using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.ImageSignatureFilter80;
using Peldador.TransApplet80.NeuralFilter80;
using Peldador.TransApplet80.TransAppletParameters;
using ImageCroppingSixPoints;
using InsidePolygon;
using PanelToImage;
using RegionPoints;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Media;
using System.Threading;
using System.Windows.Forms;
namespace MainRegionImageMatching
{
    /// <summary>
    /// Most fields are internal or public so the monitor classes can read and change them directly.
    /// </summary>
    public class MainRegionImageMatchingLow
    {
        // 图形化界面(10个)  为了使得代码执行更改后，把public改为internal
        internal Panel panel1;
        /// <summary>
        /// Passed to lv63.getPicture on every capture.
        /// </summary>
        public Point Parent;
        /// <summary>
        /// Log writer over the caller's RichTextBox; the constructors and init recreate it, each
        /// time over that same box.
        /// </summary>
        public Peldador.TransApplet80.Helper80.Helper80 h80;
        /// <summary>
        /// Engine holding the signature filter, neural filter and parameters the monitors use. init
        /// replaces the instance a constructor made with one bound to a separate, newly created
        /// RichTextBox.
        /// </summary>
        internal Peldador.TransApplet80.EntryPoint80.EntryPoint80 script;
        /// <summary>
        /// Created in init with FormLocationX and FormLocationY, both still 0 at that point because
        /// neither constructor assigns them.
        /// </summary>
        public PanelToImage.PanelToImage lv63;
        //不公开的函数
        internal GetImage getImage;
        internal GetSignature getSignature;
        internal GetMatch getMatch;
        internal LiveMonitor_Multipleregion_4in1 lm_mr_4in1;
        internal int FormLocationX;
        internal int FormLocationY;
        //数据成员(13个)
        public int captureTimeInterval = 1000;
        /// <summary>
        /// Polygon corners that createImageFile reads when cropping.
        /// </summary>
        public Points points = new Points();
        public int dahua2_hikong1 = -1;
        public int playHandle = -1;
        public string roomNumber = "";
        public int YingLiuChannelNumber = -1;
        public int YingLiuUserID = -1;
        /// <summary>
        /// Ends up false when init fails or a constructor throws, and true otherwise.
        /// </summary>
        internal bool canstart = true; //能否启动
        //目录
        internal string alertDir = null; //是否设置报警文件夹目录
        internal string samp1edir1 = null; //是否设置模板文件夹目录
        /// <summary>
        /// Frames are saved by joining this path and a file name directly, so it needs a trailing
        /// separator.
        /// </summary>
        internal string imageOutputFolder = null; //是否设置临时区域文件夹目录
        internal string dataDir = null; //是否设置数据文件夹目录
        internal string outputFile = null;
        public PictureBox pictureBoxTest = new PictureBox();
        public PictureBox pictureBoxWarningLight = new PictureBox();
        internal string Regionsamp1edir1 = Application.StartupPath + "\\Region1\\";
        internal string Regionsamp1edir2 = Application.StartupPath + "\\Region1\\";
        internal string Regionsamp1edir3 = Application.StartupPath + "\\Region1\\";
        internal string Regionsamp1edir4 = Application.StartupPath + "\\Region1\\";
        public RichTextBox richTextBox1 = new RichTextBox();
        /// <summary>
        /// Loop flag for the blocking loop in startTimer6; clearing it ends that loop once the
        /// current pass and sleep finish. It is independent of timer6.Enabled.
        /// </summary>
        public bool timer6_Enabled = false;
        /// <summary>
        /// When enabled, as startTimer6_old does, it raises timer6_Tick on the UI thread.
        /// </summary>
        internal System.Windows.Forms.Timer timer6 = new System.Windows.Forms.Timer();
        //省略mainForm: (原因：外部已经建立了pictureBoxWarningLight)
        //省略instance: (原因：为了让用组织实例化)
        public MainRegionImageMatchingLow(Panel panel1, string alertDir, string samp1edir1, string imageOutputFolder,
            string dataDir, string outputFile, Point Parent, RichTextBox r)
        {
            // Created before the try so the catch below can report failures.
            h80 = new Helper80(r);
            h80.appendText("Initialization!\n");
            try
            {
                canstart = true; //能否启动
                this.panel1 = panel1;
                this.alertDir = alertDir;
                this.samp1edir1 = samp1edir1;
                this.imageOutputFolder = imageOutputFolder;
                this.dataDir = dataDir;
                this.outputFile = outputFile;
                this.Parent = Parent;
                richTextBox1 = r;
                h80 = new Helper80(richTextBox1);
                //目录建立
                if (!Directory.Exists(alertDir))
                    Directory.CreateDirectory(alertDir);
                if (!Directory.Exists(samp1edir1))
                    Directory.CreateDirectory(samp1edir1);
                if (!Directory.Exists(imageOutputFolder))
                    Directory.CreateDirectory(imageOutputFolder);
                if (!Directory.Exists(dataDir))
                    Directory.CreateDirectory(dataDir);
                // Resets the warning light to transparent; the other constructor does not.
                getPictureBox().BackColor = System.Drawing.Color.Transparent;
                script = new Peldador.TransApplet80.EntryPoint80.EntryPoint80(r);
                timer6.Tick += new EventHandler(timer6_Tick);
                // init catches its own exceptions and returns false, so canstart reflects its
                // outcome.
                canstart = init();
            }
            catch (Exception e)
            {
                h80.appendText(e.ToString());
                canstart = false;
            }
        }
        /// <summary>
        /// 构造函数(用于滴灌与城市机器人)
        /// </summary>
        /// <param name="panel1"></param>
        /// <param name="alertDir"></param>
        /// <param name="samp1edir1"></param>
        /// <param name="imageOutputFolder"></param>
        /// <param name="dataDir"></param>
        /// <param name="outputFile"></param>
        /// <param name="Parent"></param>
        /// <param name="r"></param>
        public MainRegionImageMatchingLow(Panel panel1, string alertDir, string samp1edir1, string imageOutputFolder,
            string dataDir, string outputFile, Point Parent, RichTextBox r,
            int FaultTolerancescale, int Blurring, int Sensitivity, int Threshold)
        {
            // Stored first because init rebuilds h80 from this field.
            richTextBox1 = r; ;
            h80 = new Helper80(r);
            h80.appendText("Initialization!\n");
            try
            {
                canstart = true; //能否启动
                this.panel1 = panel1;
                this.alertDir = alertDir;
                this.samp1edir1 = samp1edir1;
                this.imageOutputFolder = imageOutputFolder;
                this.dataDir = dataDir;
                this.outputFile = outputFile;
                this.Parent = Parent;
                //目录建立
                if (!Directory.Exists(alertDir))
                    Directory.CreateDirectory(alertDir);
                if (!Directory.Exists(samp1edir1))
                    Directory.CreateDirectory(samp1edir1);
                if (!Directory.Exists(imageOutputFolder))
                    Directory.CreateDirectory(imageOutputFolder);
                if (!Directory.Exists(dataDir))
                    Directory.CreateDirectory(dataDir);
                script = new Peldador.TransApplet80.EntryPoint80.EntryPoint80(r);
                timer6.Tick += new EventHandler(timer6_Tick);
                // Applies the caller's neural-filter values instead of the fixed ones in the
                // parameterless init.
                canstart = init(FaultTolerancescale, Blurring, Sensitivity, Threshold);
            }
            catch (Exception e)
            {
                h80.appendText(e.ToString());
                canstart = false;
            }
        }
        //修改:5/8/2014
        /// <summary>
        /// 有参数匹配初始化：滴灌机器人，城市机器人
        /// </summary>
        private bool init(int FaultTolerancescale, int Blurring, int Sensitivity, int Threshold)
        {
            // Rebuilds the log over richTextBox1, so the constructor must set that field first.
            h80 = new Helper80(richTextBox1);

            RichTextBox r = new RichTextBox();
            try
            {
                // Replaces the constructor's engine; every later call uses this instance.
                script = new Peldador.TransApplet80.EntryPoint80.EntryPoint80(r);
                getImage = new GetImage(this);
                getSignature = new GetSignature(this);
                getMatch = new GetMatch(this);
                //面板转换成Image
                lv63 = new PanelToImage.PanelToImage(panel1, FormLocationX, FormLocationY);
                // Sets the signature type before setting_ImageFinderLite builds the parameters
                // from the filters. The neural-filter values are applied after that.
                script.setSignatureType((int)1);//“1” “2” “4”不同的精确级别
                setting_ImageFinderLite();
                script.neuralFilter.setThreshold(Threshold);
                script.neuralFilter.setNeuralFilterFaultScale(FaultTolerancescale);
                script.neuralFilter.setBlurring(Blurring);
                script.neuralFilter.setSensitivity(Sensitivity);
                timer6.Interval = 1000;
                lm_mr_4in1 = new LiveMonitor_Multipleregion_4in1(this);
            }
            catch (Exception e)
            {
                h80.appendText(e.ToString());
                return false;
            }
            return true;
        }
        /******************************************************/
        /******************************************************/
        //初始化画面警告灯
        public PictureBox getPictureBox()
        {
            return pictureBoxWarningLight;
        }
        //匹配算法中的计算参数部分
        public bool setting_ImageFinderLite()
        {
            // Step 2 sets up transAppletParameters according to what has been set in the filters
            bool returnValInt = script.tranAppletPara.setImageFinderLite(
                    script.imagePreProcessingFilter,
                    script.imageProcessingFilter,
                    script.reductionFilter,
                    script.signatureFilter);
            // Relative scoring is switched on after the parameters are set. The method returns the
            // result of the parameter call, which both init methods ignore.
            script.neuralFilter.setUseRelativeScore((int)1);
            return returnValInt;
        }
        //*******一般情况下的初始化代码*****// 
        // 修改: 5/8/2014
        /// <summary>
        /// 图像处理：ImageProcessing80
        /// 预处理：ImagePreProcessing80 
        /// 签名：ImageSigature80
        /// </summary>
        /// <returns></returns>  
        private bool init()
        {
            // Default setup: stick shift 4 on preprocessing, then threshold 84, fault scale 2,
            // blurring 3 and sensitivity 2. The other steps match the parameterised init.
            h80 = new Helper80(richTextBox1);
            RichTextBox r = new RichTextBox();
            try
            {
                script = new Peldador.TransApplet80.EntryPoint80.EntryPoint80(r);
                // 叠加度像素点个数
                script.imagePreProcessingFilter.setStickShift(4);
                if (lm_mr_4in1 != null)
                    lm_mr_4in1.setPictureBoxBackground(System.Drawing.Color.Transparent, pictureBoxWarningLight);
                getImage = new GetImage(this);
                getSignature = new GetSignature(this);
                getMatch = new GetMatch(this);
                //面板转换成Image
                lv63 = new PanelToImage.PanelToImage(panel1, FormLocationX, FormLocationY);
                script.setSignatureType((int)1);//“1” “2” “4”不同的精确级别
                setting_ImageFinderLite();
                script.neuralFilter.setThreshold(84);
                script.neuralFilter.setNeuralFilterFaultScale(2);
                script.neuralFilter.setBlurring(3);
                script.neuralFilter.setSensitivity(2);
                timer6.Interval = 1000;
                lm_mr_4in1 = new LiveMonitor_Multipleregion_4in1(this);
            }
            catch (Exception e)
            {
                h80.appendText(e.ToString());
                return false;
            }
            return true;
        }
        //图片显示//
        /// <summary>
        /// 显示时间事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void timer6_Tick(object sender, EventArgs e)
        {
            // Runs whether raised by timer6 or called directly with null arguments by the loop in
            // startTimer6.
            lm_mr_4in1.start();
        }
    }
}
