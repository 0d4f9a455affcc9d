/*
 * Declares what a video source offers its callers. They choose a video file and an output folder,
 * each with a status flag, and set a start, end and step window in seconds. They can then export
 * frames as images or fetch one Bitmap for a given second.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Peldador.TransApplet80.FlvInputA80
{
    public interface I_VideoInput80
    {
        String getMessage();
        bool setVideoFile(string s);
        string getVideoFile();
        bool getVideoFileStatus();
        bool setVideoToImagesDir(string s);
        String getVideoToImagesDir();
        bool getVideoToImagesDirStatus();
        float getSeconds_Start();
        void setSeconds_Start(float i);
        float getSeconds_End();
        void setSeconds_End(float i);
        float getSeconds_Step();
        void setSeconds_Step(float i);
        float getNumberOfSeconds();
        bool videoToImages();
        bool videoToImages(PictureBox p);
        Bitmap getBitmap(float i);
        string getInfomation();
        string toString();

    }
    
    
   
}
