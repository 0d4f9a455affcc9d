/*
 * Passes the RichTextBox through to HarrFilterLayerData and adds no members of its own.
 */
using System.Windows.Forms;

namespace Peldador.TransApplet80.HarrFilter
{
   /**
	 *  HarrFilterLayerLow.cs                         03/06/2017
	 *  =====================
	 *  Managing low level data structures
	 *  
	 */

   class HarrFilterLayerLow : HarrFilterLayerData
   {

      public HarrFilterLayerLow(RichTextBox r)
         : base(r)
      {


      }


   }


}
