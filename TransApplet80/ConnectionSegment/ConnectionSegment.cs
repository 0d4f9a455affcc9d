using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Peldador.TransApplet80.ConnectionSegment
{
    // Connected-component segmentation of the processed image: the image is processed with the
    // ImageProcessing80's filters (objects black on white), then 004's layer connects the black
    // regions; the rows are 004 ColorSegment's.
    public class ConnectionSegment : ColorSegment.I_ConnectionSegment
    {
        private ImageProcessing80.ImageProcessing80 ip;
        private ColorSegment.ColorSegment cs;

        public ConnectionSegment(RichTextBox dis, ImageProcessing80.ImageProcessing80 ip1, ReductionFilter80.ReductionFilter80 rd)
        {
            ip = ip1;
            cs = new ColorSegment.ColorSegment(dis, null, ip, rd);
        }

        public void setAreaThresholdInPercent(int x)
        {
            cs.setAreaThresholdInPercent(x);
        }

        public Results_1N80.Results_1N getConnectionSegment(string sKey)
        {
            if (!File.Exists(sKey))
            {
                cs.cl70.appendText("Please enter a valid image!\n");
                return null;
            }
            Bitmap b;
            using (Bitmap original = new Bitmap(sKey)) b = ip.checkBitmap(original);
            ip.setImage(b);
            if (!ip.imageProcess())
            {
                cs.cl70.appendText(ip.getMessage() + "\n");
                return null;
            }
            if (!cs.cl70.start(b) || !cs.Segment_From_Count_to_rTemp(sKey)) return null;
            return cs.rTemp;
        }
    }
}
