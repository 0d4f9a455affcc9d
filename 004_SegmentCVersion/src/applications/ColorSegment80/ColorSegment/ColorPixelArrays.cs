/*
 * Holds the red, green and blue channel arrays of a reduced image and quantizes each 0–255 value
 * into eight levels, 1 to 8, which leaves level 0 free to mark cleared background. Once the arrays
 * are assigned, normalization must run first. After that, backgroundValue picks the most frequent
 * level of one channel, getRidOffBackground zeroes that level and its neighbours, and
 * colorConnected compares two pixels level by level. Each method first checks that the three
 * arrays exist and share one length, and on failure stores a text that getMessage returns.
 */
using System;

namespace Peldador.TransApplet80.ColorSegment
{
	internal class ColorPixelArrays
	{
    /// <summary>
    /// Nine histogram slots: 256/32 gives 8 levels, plus slot 0 for cleared pixels. The static
    /// eachColorIs is already set when this instance initializer runs.
    /// </summary>
    private int NumberOfLevel = 256/eachColorIs+1;
    private int matchRange = 1;
    private static int eachColorIs = 32;
    private string message;

    internal int[] redArray;
    internal int[] greenArray;
    internal int[] blueArray;


    internal int new_w, new_h;

    internal bool check()
    {
        if (redArray == null) return false;
        if (greenArray == null) return false;
        if (blueArray == null) return false;

        int sz = redArray.Length;
        if (greenArray.Length !=sz) return false;
        if (blueArray.Length !=sz) return false;

        return true;
    }

    internal bool normalization()
    {
        bool status;
        status = check();
        if(!status)
        {
            setMessage("Input error!");
            return false;
        }

        try
        {
            for(int i = 0; i < redArray.Length; i++)
            {
                // Example: 0 becomes 1, 100 becomes 4 and 255 becomes 8, so every value lands in
                // 1..8 and later indexes h in backgroundValue within range.
                redArray[i] = 1+redArray[i]/eachColorIs;
                greenArray[i] = 1+greenArray[i]/eachColorIs;
                blueArray[i] = 1+blueArray[i]/eachColorIs;
            }
           
        }
        catch (Exception e)
        {
            setMessage(e.ToString());
            return false;
        }

        return true;
    }

    internal int backgroundValue(int[] aArray)
    {

        bool status;
        status = check();
        if(!status)
        {
            setMessage("Input error!");
            return -1;
        }

        try
        {
            int[] h= new int[NumberOfLevel];

            
            h[0] = 0;
            int i, v;
            for(i = 0; i < redArray.Length; i++)
            {
                v = aArray[i];
                h[v]++;
            }
            
            // The search starts at slot 1, so cleared pixels never count as background. On a tie
            // the lowest level wins, because only a strictly greater count replaces it.
            int maxCount = h[1];
            int maxIndex = 1;
            for (i = 1; i < h.Length; i++ )
            {
                if(maxCount < h[i])
                {
                    maxCount = h[i];
                    maxIndex = i;
                }
            }

            if(maxIndex < 1) return -1;
            if(maxIndex > (h.Length-1)) return -1;

            return maxIndex ;
            // background color index
        }
        catch (Exception e)
        {
            setMessage(e.ToString());
            return -1;
        }
        
    }

    internal bool getRidOffBackground(int backGroundValue, int[] aArray)
    {

        bool status;
        status = check();
        if(!status)
        {
            setMessage("Input error!");
            return false;
        }

        // The band runs one level on each side of the background, with the low end kept at 1:
        // background 3 clears levels 2 to 4, and background 1 clears levels 1 and 2.
        int iA = backGroundValue-1;
        if(iA < 1) iA = 1;
        int iB = backGroundValue+1;
        if(iA >= (NumberOfLevel-1))iA = NumberOfLevel-1;


        try
        {
            for(int i = 0; i < aArray.Length; i++)
            {
                if((aArray[i] >= iA) && (aArray[i] <= iB))
                {
                    aArray[i] = 0;
                }
            }

        }
        catch (Exception e)
        {
            setMessage(e.ToString());
            return false;
        }
        
        return true;
    }

    internal int colorConnected(int indexA, int indexB)
    {

        bool status;
        status = check();
        if(!status)
        {
            setMessage("Input error!");
            return 0;
        }

        if(indexA < 0)return 0;
        if(indexA >= redArray.Length)return 0;
        if(indexB < 0)return 0;
        if(indexB >= redArray.Length)return 0;

        try
        {
            int sub;
            // Returns 1 only when every channel differs by at most matchRange levels: (3,5,2)
            // against (4,5,3) matches, but against (5,5,2) it does not.
            sub = Math.Abs(redArray[indexA]-redArray[indexB]);
            if(sub > matchRange) return 0;
            sub = Math.Abs(greenArray[indexA]-greenArray[indexB]);
            if(sub > matchRange) return 0;
            sub = Math.Abs(blueArray[indexA]-blueArray[indexB]);
            if(sub > matchRange) return 0;
        }
        catch (Exception e)
        {
            setMessage(e.ToString());
            return 0;
        }
        return 1;
    }

    internal string getMessage()
    {
        return message;
    }
		
    private void setMessage(string s)
    {
        message = s;
    }

	}
}
