/*
 * Finds regions of a source image that resemble a key image, then checks each region against the
 * key by comparing image signatures. init or initWithRepectToScale has hFilter train on the key
 * and match on the source, then turns the returned rectangles into pixel coordinates held in four
 * parallel arrays, and starts an empty results_1N. keySignature stores the key's signature in
 * sig1. For each region index i, the caller then runs loopInit, getCurrentSignaturesLarge,
 * matchCurrentSegment_NeuralFilter and loopResult in that order, because they hand sig2, temp_1N
 * and the coordinate arrays from one step to the next.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Peldador.TransApplet80.ImageSignatureFilter80;
using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.NeuralFilter80;
using Peldador.TransApplet80.Results_1N80;
using Peldador.TransApplet80.Helper80;
namespace Peldador.TransApplet80.HarrSegment
{
    class HarrSegmentLayerLow : HarrSegmentLayerData
    {
        internal string[] sArray;
        internal Bitmap bTemp = null;
        List<Rectangle> resultRectangle = null;
        List<int> resultScore = null;
        internal Bitmap sArrayImage = null;
        /// <summary>
        /// Pixel x, y, width and height of each matched region, index-aligned with resultRectangle
        /// and rebuilt on every successful init call.
        /// </summary>
        internal int[] xArray = null;
        internal int[] yArray = null;
        internal int[] wArray = null;
        internal int[] hArray = null;
        /// <summary>
        /// Signature of the key image, set by keySignature and compared against every region.
        /// </summary>
        internal ImageSignature80.ImageSignature80 sig1 = null;
        /// <summary>
        /// Signature of the region currently being examined, replaced on each
        /// getCurrentSignaturesLarge call.
        /// </summary>
        internal ImageSignature80.ImageSignature80 sig2 = null;
        /// <summary>
        /// Start-up folder with a trailing separator; temporary JPEGs are written to its "temp"
        /// subfolder, which must already exist.
        /// </summary>
        internal string softwareDir = Application.StartupPath + Path.DirectorySeparatorChar;
        /// <summary>
        /// Rotates through 1 to 9 and then 0, so region crops reuse at most ten temporary file
        /// names.
        /// </summary>
        private int tempFileCount = 0;
        private Graphics g = null;
        public HarrSegmentLayerLow(RichTextBox r)        
            : base(r)
        {
        }
        /// <summary>
        /// Returns false as soon as any hFilter step reports failure, when no region matches, or
        /// when an exception is caught; the exception text goes to appendText.
        /// </summary>
        internal bool init(Bitmap bKey, Bitmap bSource)
        {
            try
            {
                bool status = hFilter.setTrainImage(bKey);

if(!(status)) return false; 
                status = hFilter.trainStart();

if(!(status)) return false; 

if(canPrint) {
                hFilter.showTrainResult();
                appendText("\n" + hFilter.getTrainResults().toString() + "\n");
}
                status = hFilter.setMatchImage(bSource);

if(!(status)) return false; 
                status = hFilter.setTrain(hFilter.getTrainResults());

if(!(status)) return false; 
                status = hFilter.matchStart();

if(!(status)) return false; 

if(canPrint) {
                hFilter.showMatchResult();
}
                // Each rectangle is read as percentages of the source size and scaled to pixels
                // below.
                resultRectangle = hFilter.getResultRectangle();
                resultScore = hFilter.getResultScore();

if(resultRectangle.Count == 0) {
                    appendText("No Matching Segment!\n");
                    return false;
}

if(canPrint) {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < resultRectangle.Count; i++)
                {
                    sb.Append(i + ". " + resultRectangle[i].ToString() + "\t"
                    + resultScore[i] + "\n");
                }
                appendText("\n\n" + sb.ToString() + "\n");
}
                xArray = new int[resultRectangle.Count];
                yArray = new int[resultRectangle.Count];
                wArray = new int[resultRectangle.Count];
                hArray = new int[resultRectangle.Count];

                // Example: X = 25 on a 640-pixel-wide source gives 25*640/100 = 160; integer
                // division truncates, so X = 33 on width 101 gives 3333/100 = 33.
                for (int i = 0; i < resultRectangle.Count; i++)
                {
                    xArray[i] = resultRectangle[i].X*bSource.Width/100;
                    yArray[i] = resultRectangle[i].Y * bSource.Height/100;
                    wArray[i] = resultRectangle[i].Width * bSource.Width / 100; ;
                    hArray[i] = resultRectangle[i].Height * bSource.Height / 100; ;
                }
                // A fresh result set means loopResult only collects matches from this run.
                results_1N = null;
                results_1N = new Results_1N();

                return true;
            }
            catch (Exception e)
            {
                appendText(e.ToString() + "\n");
                return false;
            }
        }
 
        /// <summary>
        /// Same steps as init, except trainStart also receives the source width and height, and
        /// each converted rectangle is printed when canPrint is set.
        /// </summary>
        internal bool initWithRepectToScale(Bitmap bKey, Bitmap bSource)
        {
            try
            {
                bool status = hFilter.setTrainImage(bKey);

if(!(status)) return false; 
                status = hFilter.trainStart(bSource.Width, bSource.Height);

if(!(status)) return false; 

if(canPrint) {
                hFilter.showTrainResult();
                appendText("\n" + hFilter.getTrainResults().toString() + "\n");
}
                status = hFilter.setMatchImage(bSource);

if(!(status)) return false; 
                status = hFilter.setTrain(hFilter.getTrainResults());

if(!(status)) return false; 
                status = hFilter.matchStart();

if(!(status)) return false; 

if(canPrint) {
                hFilter.showMatchResult();
}
                resultRectangle = hFilter.getResultRectangle();
                resultScore = hFilter.getResultScore();

if(resultRectangle.Count == 0) {
                    appendText("No Matching Segment!\n");
                    return false;
}

if(canPrint) {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < resultRectangle.Count; i++)
                {
                    sb.Append(i + ". " + resultRectangle[i].ToString() + "\t"
                    + resultScore[i] + "\n");
                }
                appendText("\n\n" + sb.ToString() + "\n");
}
                xArray = new int[resultRectangle.Count];
                yArray = new int[resultRectangle.Count];
                wArray = new int[resultRectangle.Count];
                hArray = new int[resultRectangle.Count];

                for (int i = 0; i < resultRectangle.Count; i++)
                {
                    xArray[i] = resultRectangle[i].X * bSource.Width / 100;
                    yArray[i] = resultRectangle[i].Y * bSource.Height / 100;
                    wArray[i] = resultRectangle[i].Width * bSource.Width / 100; ;
                    hArray[i] = resultRectangle[i].Height * bSource.Height / 100; ;

if(canPrint) {
                    appendText(" " + xArray[i] + " "
                    + yArray[i] + " "
                    + wArray[i] + " "
                    + hArray[i] + "\n");
}
                }
                results_1N = null;
                results_1N = new Results_1N();
                return true;
            }
            catch (Exception e)
            {
                appendText(e.ToString() + "\n");
                return false;
            }
        }
        /// <summary>
        /// Needs sigFilter to be set and the temp folder to exist; returns false with a message
        /// otherwise or on any exception.
        /// </summary>
        internal bool keySignature(Bitmap bKey)
        {
            string fileNameTemp = "";

if(sigFilter == null) {
                appendText("Please set the Signature filter!\n");
                return false;
}
            
            bTemp = null;
            fileNameTemp = "";
            try
            {
                int input = 0;

// The key is saved as a JPEG and reloaded, so its signature is computed from the compressed file,
// just as region signatures are.
if(input == 0) {
                    // from files
                    fileNameTemp = getKeyString();
                        
if(!(Directory.Exists(softwareDir + "temp" + Path.DirectorySeparatorChar))) {
                        appendText("Folder, " + fileNameTemp + " does not exist!\n");
                        return false;
}
if(canPrint) appendText("Save to " + fileNameTemp + "\n");
if(bKey == null) {
                        appendText("Key image is invalid!\n");
                        return false;
}
                    // Names only change when the clock's second changes, so an existing file makes
                    // this loop spin until the next second yields a free name.
                    while (System.IO.File.Exists(fileNameTemp))
                    {
                        fileNameTemp = getKeyString();
                    }
                    bKey.Save(fileNameTemp, ImageFormat.Jpeg);
                    sig1 = sigFilter.getSignature(new Bitmap(fileNameTemp), "key", "key", "key",0,0,0,0);
}
else
                
if(input == 1) {
                    // from bitmap
                    sig1 = sigFilter.getSignature(new Bitmap(bKey), "key", "key", "key",0,0,0,0);
}//end if

if(canPrint) {
                appendText(sig1.toString() + "\n");
}
                return true;               
            }
            catch (Exception e)
            {               
                appendText(e.ToString() + "\n" + fileNameTemp + "\n");
                return false;
            }
        }
        /// <summary>
        /// Builds the name from the current time of day without zero padding, e.g. 14:05:09 gives
        /// key_14_5_9.jpg in the temp folder.
        /// </summary>
        private string getKeyString()
        {
            string fileNameTemp;
            fileNameTemp = softwareDir + "temp" + Path.DirectorySeparatorChar + "key_"
            + DateTime.Now.Hour + "_"
            + DateTime.Now.Minute + "_"
            + DateTime.Now.Second + ".jpg";
            return fileNameTemp;
        }
        /// <summary>
        /// Clears h80's text on indexes 0, 10, 20 and so on; it never returns false.
        /// </summary>
        internal bool loopInit(int i)
        {
if(i % 10 == 0) h80.setText("");
            return true;
        }
        /// <summary>
        /// Index i must be below xArray.Length. The crop is shown in p as a clone so the PictureBox
        /// holds its own copy. It is then saved to a rotating temp JPEG and reloaded inside using,
        /// which releases the file before that name comes round again. The region count and index
        /// go to getSignature as strings.
        /// </summary>
        internal bool getCurrentSignaturesLarge(int i, PictureBox p, Bitmap bSource)
        {
            try
            {
                sig2 = null;
                sArrayImage = null;

                int xCut = xArray[i];
                int yCut = yArray[i];
                int wCut = wArray[i];
                int hCut = hArray[i];
               
                string fileNameTemp;

if(canPrint) {
                appendText(" " + xCut + "   " + yCut + "   "
                           + wCut + "   " + hCut + "\n");              
}
                // possible for panel is a whole image when panel is empty
                // but image size is larger than the empty panel
                getCurrentImage(i, xCut, yCut, wCut, hCut, bSource);

// Stops when no crop image was produced.
if(sArrayImage == null) return false;

                p.Image = null;
                p.Image = (Image)sArrayImage.Clone();
                
                fileNameTemp = getTempString(i);
                sArrayImage.Save(fileNameTemp, ImageFormat.Jpeg);
        
                using (Bitmap bSig = new Bitmap(fileNameTemp))
                {
                    sig2 = sigFilter.getSignature(bSig, xArray.Length + "", i + "", i + "",0,0,0,0);
                }


if(canPrint) {
                appendText(sig1.toString() + "\n");                
                appendText(sig2.toString() + "\n");
}
                return true;
            }
            catch (Exception e)
            {
                appendText(e.ToString() + "\n");
                return false;
            }
        }
        /// <summary>
        /// The counter advances before use, so names run temp_1.jpg through temp_9.jpg, then
        /// temp_0.jpg, and repeat; the name depends only on the counter.
        /// </summary>
        private string getTempString(int i)
        {
            tempFileCount = (tempFileCount + 1) % 10;
            string fileNameTemp = softwareDir + "temp" + Path.DirectorySeparatorChar + "temp_"
                                          + tempFileCount + ".jpg";
            return fileNameTemp;
        }
        /// <summary>
        /// When the region is the full source size, the whole source is cloned regardless of the
        /// start point. Otherwise a bitmap of the region size is drawn from source rectangle
        /// (xStart, yStart, xLength, yLength) onto (0, 0, xLength, yLength) at 1:1 pixel scale.
        /// Example: 160, 48, 320, 240 copies that block into a new 320x240 image.
        /// </summary>
        private bool getCurrentImage(int index, 
                        int xStart, int yStart, 
                        int xLength, int yLength, Bitmap bSource)
        {
if(xLength == bSource.Width && yLength == bSource.Height) {
                sArrayImage = (Bitmap) bSource.Clone();
                return true;
}

if(canPrint) {
            appendText(" " + xStart + "   " + yStart + "   "
                       + xLength + "   " + yLength + "\n");        
}

            sArrayImage = new Bitmap(xLength, yLength);
            // g is kept in a field and replaced on every crop.
            g = Graphics.FromImage(sArrayImage);

if(g == null) {
                appendText("Graphics fails!\n");
                return false;
}
            Rectangle img1 = new Rectangle(0,0,xLength, yLength);
            Rectangle img2 = new Rectangle(xStart,yStart,xLength, yLength);
            
            g.DrawImage(bSource, img1, img2, GraphicsUnit.Pixel);    
            return true;
        }
        /// <summary>
        /// Compares the current region signature sig2 with the key signature sig1 using signature
        /// type 1 and leaves the outcome in temp_1N for loopResult.
        /// </summary>
        internal bool matchCurrentSegment_NeuralFilter(int i)
        {
            nnf.setSignatureType(1);
            temp_1N = nnf.findMatch11(sig2, sig1);        
            return true;
        }
        /// <summary>
        /// Must follow matchCurrentSegment_NeuralFilter for the same i. The first score is parsed
        /// with int.Parse, which throws FormatException if it is not an integer text.
        /// </summary>
        internal bool loopResult(int i, string ID, string path, string name)
        {
            // temp_1N contains either 0 or 1 matches
            int score = int.Parse(temp_1N.getScore(0));   
// Only positive scores are recorded, with region i's pixel box and an ID suffixed with the index,
// e.g. ID "img7" and i = 2 give "img7_2".
if(score > 0) {
                results_1N.addScore(score + "");
                results_1N.addX(xArray[i] + "");
                results_1N.addY(yArray[i] + "");
                results_1N.addW(wArray[i] + "");
                results_1N.addH(hArray[i] + "");
                results_1N.addImageID(ID + "_" + i);
                results_1N.addImagePath(path);
                results_1N.addImageName(name);
                // R and the ten key fields are filled with fixed values so every recorded entry
                // has all fields set.
                results_1N.addR("0");
                results_1N.addKey0("key0");
                results_1N.addKey1("key1");
                results_1N.addKey2("key2");
                results_1N.addKey3("key3");
                results_1N.addKey4("key4");
                results_1N.addKey5("key5");
                results_1N.addKey6("key6");
                results_1N.addKey7("key7");
                results_1N.addKey8("key8");
                results_1N.addKey9("key9");
}            
            return true;
        }        
    }
}
