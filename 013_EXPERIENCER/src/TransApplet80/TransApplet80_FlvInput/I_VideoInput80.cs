/*
 * Declares a video input contract with file and status queries, an image directory and a
 * millisecond interval that can be set, duration and frame counts, and reset, advance, endOfList
 * and currentItem members that return Bitmap frames.
 */
using System;
using System.Drawing;

namespace Peldador.TransApplet80.FlvInputB80
{
    public interface I_VideoInput80
    {
        string getVideoFile();
        bool getStatus();

        bool setVideoToImagesDir(string s);
        String getVideoToImagesDir();
        bool getVideoToImagesDirStatus();

        float getNumberOfSeconds();
        int getNumberOfFrames();

        bool setTimeInterval_millisecond(int iSecond); 
        int getTimeInterval_millisecond();

        bool reset();

        bool advance();
        bool endOfList();

        Bitmap currentItem();
    }
}
