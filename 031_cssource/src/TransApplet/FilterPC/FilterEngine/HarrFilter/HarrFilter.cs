/*
 * Public entry point for the Haar filter. Each method forwards unchanged to one HarrFilterLayer
 * created on the given RichTextBox, so that layer's call-order rules and its false-on-failure
 * results apply here.
 */
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;


namespace Peldador.TransApplet80.HarrFilter
{
   public class HarrFilter
   {

      HarrFilterLayer hLayer;

      /// <summary>
      /// All log output goes to r through the layer's Helper80.
      /// </summary>
      public HarrFilter(RichTextBox r)
      {
         hLayer = new HarrFilterLayer(r);
      }

      public bool setTrainImage(Bitmap bTrain)
      {
         return hLayer.setTrainImage(bTrain);
      }
      public bool trainStart()
      {
         return hLayer.trainStart();
      }
      public bool trainStart(int xImageBitmapPixels, int yImageBitmapPixels)
      {
         return hLayer.trainStart(xImageBitmapPixels, yImageBitmapPixels);
      }

      public bool showTrainResult()
      {
         return hLayer.showTrainResult();

      }

      public DataStruction_Key_HarrFeature getTrainResults()
      {
         return hLayer.getTrainResults();
      }

      public bool setMatchImage(Bitmap bMatch)
      {
         return hLayer.setMatchImage(bMatch);
      }

      public bool setTrain(DataStruction_Key_HarrFeature dsKeyHaarFeature_Key)
      {
         return hLayer.setTrain(dsKeyHaarFeature_Key);
      }
      public bool matchStart()
      {
         return hLayer.matchStart();
      }

      public bool showMatchResult()
      {
         return hLayer.showMatchResult();
      }
      public List<Rectangle> getResultRectangle()
      {
         return hLayer.getResultRectangle();

      }
      /// <summary>
      /// The public name differs in letter case from the layer's getresultScore.
      /// </summary>
      public List<int> getResultScore()
      {
         return hLayer.getresultScore();

      }


   }

}
