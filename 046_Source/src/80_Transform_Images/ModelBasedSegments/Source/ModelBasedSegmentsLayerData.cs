/*
 * Holds the state shared by the layer classes built on top of it. This covers the owning
 * ModelBasedSegments object, the current input list, the merge settings and the result sets used
 * during a run.
 */
using System.Drawing;


using System.Windows.Forms;



namespace Peldador.TransApplet80.ModelBasedSegments
{
    class ModelBasedSegmentsLayerData
    {
        
    	
        internal ModelBasedSegments a;
        
        /// <summary>
        /// Gates only the repeated filter banner in each pass; per-file lines and errors are logged
        /// regardless.
        /// </summary>
        internal bool canPrint = false;
        
           internal string[] inputImageList;
           /// <summary>
           /// percentCut and addAll control how postProcessingROI_1N_1 filters extra matches; with
           /// addAll true, its default, no match is ever rejected for overlap.
           /// </summary>
           internal int percentCut = 100;
           internal bool addAll = true;
           
           internal Peldador.TransApplet80.Results_1N80.Results_1N rTemp0;
           
           internal Peldador.TransApplet80.Results_1N80.Results_1N rTemp;
           
            internal Peldador.TransApplet80.Results_1N80.Results_1N rResults;
        
           internal Peldador.TransApplet80.SmallSegment80.Overlap ov = new Peldador.TransApplet80.SmallSegment80.Overlap();


            public ModelBasedSegmentsLayerData(ModelBasedSegments d) {a=d; }
        
         internal void appendText(string s) {
            a.h80.appendText(s);

        }

        internal void setText(string s) {
            a.h80.setText(s);
        }

        delegate void setPictureDelegate(Bitmap bTmp);
        /// <summary>
        /// When called from a thread other than the picture box's, it re-invokes itself on that
        /// thread through Invoke, which waits until the image is set and refreshed.
        /// </summary>
        internal void setPicture(Bitmap bTmp) {
            if (a.pictureBox4.InvokeRequired) {
                setPictureDelegate d = new setPictureDelegate(setPicture);
                a.pictureBox4.Invoke(d, new object[] { bTmp });
            }
            else {
                a.pictureBox4.Image = bTmp;
                a.pictureBox4.Refresh();
            }
        }

    }
}
