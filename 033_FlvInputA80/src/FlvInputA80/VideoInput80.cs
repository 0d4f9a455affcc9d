/*
 * Implements I_VideoInput80 as a thin front over one abmVideoInputLayer, created in the
 * constructor and held in abmvil, and forwards most calls to it. The front adds guards: frame
 * queries first check that a video file was set successfully, and export also checks that the
 * output folder exists. When an export check fails, a readable reason is stored in message. The
 * layer keeps all decoding state, so calls on one instance share a single read position.
 */
using System;

using System.Windows.Forms;
using System.Drawing;
namespace Peldador.TransApplet80.FlvInputA80
{
    public class VideoInput80 : I_VideoInput80
    {
        /// <summary>
        /// Created by either constructor and used by every forwarding member; it stays null if the
        /// layer's constructor throws.
        /// </summary>
        internal abmVideoInputLayer abmvil;
        /// <summary>
        /// Text returned by getMessage; replaced through setMessage when videoToImages finds no
        /// file or no folder.
        /// </summary>
        private string message="Peldador.TransApplet80.Test.Input80\n";
        /// <summary>
        /// Uses the layer's default output folder; any exception is only shown in a message box,
        /// not rethrown.
        /// </summary>
        public VideoInput80() 
        {
            try
            {
                abmvil = new abmVideoInputLayer();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(),"FlvInputA.Constructor");
            }

            
        }
        /// <summary>
        /// The layer combines tmpFolder with the application's startup path, so a relative name
        /// becomes a subfolder there.
        /// </summary>
        public VideoInput80(string tmpFolder) 
        {
            try
            {
                abmvil = new abmVideoInputLayer(tmpFolder);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "FlvInputA.Constructor");
            }
        }
       
        public bool setVideoFile(string s)
        {
            
            return abmvil.setVideoFile(s);
        }
        /// <summary>
        /// When no file has been set successfully, this returns the message text instead of a path,
        /// whereas getVideoToImagesDir returns null in the same case.
        /// </summary>
        public string getVideoFile() 
        {
            if (abmvil.getVideoFileStatus())
            {
              
                return abmvil.getVideoFile();
            }
            return getMessage();
        }
        public bool getVideoFileStatus() 
        {
            return abmvil.getVideoFileStatus();
        }

        public bool setVideoToImagesDir(String s)
        {
            return abmvil.setVideoToImagesDir(s);
        }
        public String getVideoToImagesDir()
        {
            if (getVideoToImagesDirStatus())
            {
                return abmvil.getVideoToImagesDir();
            }
            return null;
        }
        public bool getVideoToImagesDirStatus()
        {
            return abmvil.getVideoToImagesDirStatus();
        }

        //-----------------------------------
        //
        // setSeconds_Start
        //
        //----------------------------------- 

        public float getSeconds_Start()
        {
            return abmvil.getSeconds_Start();
        }
        public void setSeconds_Start(float i)
        {
            abmvil.setSeconds_Start(i);
        }
        
        //-----------------------------------
        //
        // setSeconds_End
        //
        //----------------------------------- 
        public float getSeconds_End()
        {
            return abmvil.getSeconds_End();
        }
        public void setSeconds_End(float i)
        {
            abmvil.setSeconds_End(i);
          
        }
        //-----------------------------------
        //
        // setSeconds_Step(float i)
        //
        //----------------------------------- 
        public float getSeconds_Step()
        {
            return abmvil.getSeconds_Step();
        }
        public void setSeconds_Step(float i)
        {
            abmvil.setSeconds_Step(i);
        }
        /// <summary>
        /// Returns 0 without touching the layer when no file is open; otherwise the layer may first
        /// read the whole stream once to count frames.
        /// </summary>
        public float getNumberOfSeconds()
        {
            if (!getVideoFileStatus())
            {
                return 0;
            }
            return abmvil.getNumberOfSeconds() ;			
        }

        /// <summary>
        /// i is a time in seconds; the layer turns it into a frame index at a fixed 25 frames per
        /// second, so 2.5 becomes frame 62.
        /// </summary>
        public Bitmap getBitmap(float i) 
        {
            if (!getVideoFileStatus())
            {
                return null;
            }
            return abmvil.getImageSecond(i);
        }
        /// <summary>
        /// Same guard and same layer call as getBitmap, so it gives the same result for the same i.
        /// </summary>
        public Bitmap getBitmap_Noleak(float i)
        {
            if (!getVideoFileStatus())
            {
                return null;
            }
            return abmvil.getImageSecond(i);
        }

        //--------------------------------
        //
        // videoToImages
        //
        //--------------------------------
        public bool videoToImages()
        {
            // The file check runs before the folder check, so when both are missing the message
            // names only the file.
            if (!getVideoFileStatus())
            {
                setMessage("Set video file!\n");
                return false;
            }
            if (!getVideoToImagesDirStatus())
            {
                setMessage("Set Video To Image directory!\n");
                return false;
            }
            return abmvil.videoToImages();
        }
        /// <summary>
        /// Same checks as videoToImages(); the PictureBox is passed on so the layer can show some
        /// frames while it exports.
        /// </summary>
        public bool videoToImages(PictureBox p)
        {
            if (!getVideoFileStatus())
            {
                setMessage("Set video file!\n");
                return false;
            }
            if (!getVideoToImagesDirStatus())
            {
                setMessage("Set Video To Image directory!\n");
                return false;
            }
            return abmvil.videoToImages(p);
        }
        /// <summary>
        /// Both return fixed strings that do not depend on the loaded video.
        /// </summary>
        public string getInfomation()
        {
            return "Peldador.TransApplet";
        }

        public string toString()
        {
            return "http://peldador.example";
        }
       

        public string getMessage()
        {
            return this.message;
        }
        public void setMessage(string message1)
        {
            this.message = message1;
        }
        /// <summary>
        /// Returns -1 when no file is open; otherwise getN2 reads every packet of the file to count
        /// video packets, which leaves the layer's read position at the end of the input.
        /// </summary>
        public int getN() 
        {
            if (!getVideoFileStatus())
            {
                return -1;
            }
            return abmvil.getN2();
        }
    }
}
