/*
 * Finds connected regions in an image file through a connection-segment layer, then maps each
 * region's bounding box from the layer's internal working size back to original pixels. Boxes that
 * cover at least a set percentage of the image become result rows. getConnectionSegment runs
 * start, which checks the file and runs the layer, and then Segment_From_Count_to_rTemp, which
 * reads the layer's counts, arrays and sizes, so the layer must have run before conversion.
 * toString4 and toString8 report the same layer statistics as text, scaled to original size.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
namespace Peldador.TransApplet80.ColorSegment {
public class ColorSegment {
    public Peldador.TransApplet80.ImagePreProcessing80.ImagePreProcessing80 ipp80;
    public Peldador.TransApplet80.ImageProcessing80.ImageProcessing80 ip70;
    public Peldador.TransApplet80.ReductionFilter80.ReductionFilter80 rd70;
    /// <summary>
    /// Shared by every method here; it is built with this instance passed in and holds the sizes,
    /// arrays and threshold used for conversion and reporting.
    /// </summary>
    internal ConnectionSegmentLayer cl70;
    internal Peldador.TransApplet80.Helper80.Helper80 h80;
    /// <summary>
    /// Holds the rows of the latest conversion; it is null until Segment_From_Count_to_rTemp runs
    /// and is replaced on each call.
    /// </summary>
    internal Peldador.TransApplet80.Results_1N80.Results_1N rTemp;
	public ColorSegment(RichTextBox dis, Peldador.TransApplet80.ImagePreProcessing80.ImagePreProcessing80 ippa,
	  Peldador.TransApplet80.ImageProcessing80.ImageProcessing80 ip70a,
	  Peldador.TransApplet80.ReductionFilter80.ReductionFilter80 rd70a)  {
              
        // This preprocessor is built here from dis with a fixed 100 by 100 pixel size; the ippa
        // argument is not stored.
        ipp80 = new Peldador.TransApplet80.ImagePreProcessing80.ImagePreProcessing80(dis);
        ipp80.setFixedPixelSizeW(100);
        ipp80.setFixedPixelSizeH(100);
		
		
		ip70 = ip70a;
		rd70 = rd70a;
        h80 = new Peldador.TransApplet80.Helper80.Helper80(dis);
	    cl70 = new ConnectionSegmentLayer(this);
	}

    /// <summary>
    /// Returns null if the file is missing or either step reports failure; otherwise returns rTemp,
    /// which may hold no rows when no region passes the area threshold.
    /// </summary>
    public Peldador.TransApplet80.Results_1N80.Results_1N getConnectionSegment(string sKey) {
        bool b = start(sKey);
	    if (!b)
	      return null;
        b = Segment_From_Count_to_rTemp(sKey);
	    if (!b)
	      return null;
	    return rTemp;
	}
	/// <summary>
	/// Values outside 0 to 100 are ignored and the previous threshold stays. The threshold is
	/// compared with the whole-number percent of the image area that a scaled box covers.
	/// </summary>
	public void setAreaThresholdInPercent(int x) {
	  if (x>=0 && x<=100)
	    cl70.areaThreshold = x;
	  return;
	}
    /// <summary>
    /// A missing file writes a message through the layer's text output and returns false without
    /// running the layer.
    /// </summary>
    internal bool start(String sInput) {
        if (!File.Exists(sInput)) {
            cl70.appendText("Please enter a valid image!\n");
            return false;
        }

        bool bStatus = cl70.start(sInput);
        if (!bStatus)
            return false;

        return true;
    }

    internal bool Segment_From_Count_to_rTemp(string sKey) {
        // Variables
        String fileName = h80.getFileName(sKey);
        String id = h80.getIDFromFileName(fileName);
        String absPath = h80.getDirectory(sKey);
        // Scale factors from internal to original size; for example an 800 pixel wide image worked
        // at 100 pixels gives a = 8.
        float a = (float) cl70.originalW/cl70.new_w;
        float b = (float) cl70.originalH/cl70.new_h;
        float factor;
        if (cl70.canPrint)
            cl70.appendText("Scaling: a, b, a/b   " 
              + cl70.originalW + " "
              + cl70.new_w + " "
              + a + " "
              + b + "\n");
        factor =(cl70.originalW + cl70.originalH)/(cl70.getNormalizedW() + cl70.getNormalizedH());
        rTemp = null;
        rTemp = new Peldador.TransApplet80.Results_1N80.Results_1N();
        
        int count = cl70.getCount();
        int[] area = cl70.getArea();
        int[] x = cl70.getX();
        int[] y = cl70.getY();
        int[] perimeter = cl70.getPerimeter();
    
        for (int i=0; i<count; i++) {
          int meanX = x[i]; int meanY = y[i];
          int h = (int) ( perimeter[i] * factor) /4;
          int w = (int) ( perimeter[i] * factor) /4;
          // Box corners are scaled to original coordinates. With a = 8, a start of 10 becomes 80
          // and then 72 after the widening below.
          int startX = (int)(cl70.xStartArrayFinal[i] * a);
          int startY = (int)(cl70.yStartArrayFinal[i] * b);
          int endX = (int)(cl70.xEndArrayFinal[i] *a);
          int endY = (int)(cl70.yEndArrayFinal[i] *b);
  	      // Each side is pushed out by one whole scale step and clamped to the image, so boxes
  	      // stay within 0 and originalW - 1 or originalH - 1.
  	      startX -= (int)a; if (startX <0) startX = 0;
  	      startY -= (int)b; if (startY <0) startY = 0;
  	      endX += (int)a; if (endX>= cl70.originalW) endX = cl70.originalW - 1; 
  	      endY += (int)b; if (endY>= cl70.originalH) endY = cl70.originalH - 1; 
		  int fw = endX - startX;
	      int fh = endY - startY;
  		  // The long casts keep fw*fh*100 from overflowing int on large images. Example: a 400 by
  		  // 300 box in an 800 by 600 image gives 120000*100/480000 = 25, truncated toward zero.
  		  int perCont = (int)((long)fw*fh*100/((long)cl70.originalW * cl70.originalH));
		  Boolean pass = perCont >= cl70.areaThreshold;
		  if (pass) {
            rTemp.addImageID(id);
            rTemp.addImageName(fileName);
            rTemp.addImagePath(absPath);
            rTemp.addX(""+startX);
            rTemp.addY(""+startY);
            rTemp.addW(""+fw);
            rTemp.addH(""+fh);
            rTemp.addR(""+0);
            // The score is the covered area in tenths of a percent; the example above scores 250.
            rTemp.addScore(""+(long)fw*fh*1000/(cl70.originalW * cl70.originalH));
		    // Every row gets the same ten fixed key strings.
		    rTemp.addKey0("Key0");
		    rTemp.addKey1("Key1");
		    rTemp.addKey2("Key2");
		    rTemp.addKey3("Key3");
		    rTemp.addKey4("Key4");
		    rTemp.addKey5("Key5");
		    rTemp.addKey6("Key6");
		    rTemp.addKey7("Key7");
		    rTemp.addKey8("Key8");
		    rTemp.addKey9("Key9");
          }
        }
        
        return true;
    }

    /// <summary>
    /// Defaults to the shorter report without box columns.
    /// </summary>
    public String toString() {
        return toString4();
    }

    public string toString8() {
        StringBuilder sb = new StringBuilder();

        // Any zero size returns an empty report, which keeps the ratio divisions below from
        // dividing by zero.
        if (cl70.getNormalizedW() == 0)
            return "";
        if (cl70.getNormalizedH() == 0)
            return "";

        if (cl70.originalW == 0)
            return "";
        if (cl70.originalH == 0)
            return "";

        // rw and rh scale coordinates, ra = rw*rh scales areas, and rd scales perimeters by the
        // ratio of summed sides.
        float rw = (float)cl70.originalW / cl70.getNormalizedW();
        float rh = (float)cl70.originalH / cl70.getNormalizedH();
        float rd = (float)(cl70.originalW + cl70.originalH) / (cl70.getNormalizedW() + cl70.getNormalizedH());
        float ra = rw * rh;
        sb.Append("Count = " + cl70.getCount() + "\n");
        sb.Append("Max Area = " + (int)(cl70.getMaxArea() * rw * rh) + "\n");
        sb.Append("Min Area = " + (int)(cl70.getMinArea() * rw * rh) + "\n");
        sb.Append("Avg Area = " + (int)(cl70.getAvgArea() * rw * rh) + "\n");
        sb.Append("Total Area = " + (int)(cl70.getTotalArea() * rw * rh) + "\n");
        sb.Append("x range = " + "[0, "+(int)(cl70.getNormalizedW()*rw) + ")\n");
        sb.Append("y range = " + "[0, "+(int)(cl70.getNormalizedH()*rh) + ")\n");
        sb.Append("Connection Threshold (2 to 8) = " + cl70.getMinConnectCut() + "\n");
        sb.Append("Area Threshold = " + (int)(cl70.getMinAreaCut() * rw * rh) + "\n");
        sb.Append("Internal (x, y) " + cl70.new_w + " " + cl70.new_h + "\n");
        int count = cl70.getCount();
        int[] area = cl70.getArea();
        int[] x = cl70.getX();
        int[] y = cl70.getY();
        int[] perimeter = cl70.getPerimeter();
        sb.Append("ID\tArea\tX\tY\tPerimter\txStart\txEnd\tyStart\tyEnd\n");
        for (int i = 0; i < count; i++) {
            // Unlike the other columns, the start and end columns are printed in internal
            // coordinates without scaling.
            sb.Append("" + i + "\t" + (int)(area[i] * ra) + "\t" + (int)(x[i] * rw) + "\t" + (int)(y[i] * rh) +
              "\t" + (int)(perimeter[i] * rd) + "\t" + cl70.xStartArrayFinal[i] + 
              "\t" + cl70.xEndArrayFinal[i] + "\t" + cl70.yStartArrayFinal[i] + "\t" + cl70.yEndArrayFinal[i] +"\t\n");
        }

        return sb.ToString();
    }

    /// <summary>
    /// Same checks, ratios and summary as toString8, but each region row lists only ID, area,
    /// position and perimeter.
    /// </summary>
    public string toString4() {
        StringBuilder sb = new StringBuilder();

        if (cl70.getNormalizedW() == 0)
            return "";
        if (cl70.getNormalizedH() == 0)
            return "";

        if (cl70.originalW == 0)
            return "";
        if (cl70.originalH == 0)
            return "";

        float rw = (float)cl70.originalW / cl70.getNormalizedW();
        float rh = (float)cl70.originalH / cl70.getNormalizedH();
        float rd = (float)(cl70.originalW + cl70.originalH) / (cl70.getNormalizedW() + cl70.getNormalizedH());
        float ra = rw * rh;
        sb.Append("Count = " + cl70.getCount() + "\n");
        sb.Append("Max Area = " + (int)(cl70.getMaxArea() * rw * rh) + "\n");
        sb.Append("Min Area = " + (int)(cl70.getMinArea() * rw * rh) + "\n");
        sb.Append("Avg Area = " + (int)(cl70.getAvgArea() * rw * rh) + "\n");
        sb.Append("Total Area = " + (int)(cl70.getTotalArea() * rw * rh) + "\n");
        sb.Append("x range = " + "[0, "+(int)(cl70.getNormalizedW()*rw) + ")\n");
        sb.Append("y range = " + "[0, "+(int)(cl70.getNormalizedH()*rh) + ")\n");
        sb.Append("Connection Threshold (2 to 8) = " + cl70.getMinConnectCut() + "\n");
        sb.Append("Area Threshold = " + (int)(cl70.getMinAreaCut() * rw * rh) + "\n");
        sb.Append("Internal (x, y) " + cl70.new_w + " " + cl70.new_h + "\n");
        int count = cl70.getCount();
        int[] area = cl70.getArea();
        int[] x = cl70.getX();
        int[] y = cl70.getY();
        int[] perimeter = cl70.getPerimeter();
        sb.Append("ID\tArea\tX\tY\tPerimter\n");
        for (int i = 0; i < count; i++) {
            sb.Append("" + i + "\t" + (int)(area[i] * ra) + "\t" + (int)(x[i] * rw) + "\t" + (int)(y[i] * rh) +
              "\t" + (int)(perimeter[i] * rd) + "\n");
        }

        return sb.ToString();
    }
}
}
