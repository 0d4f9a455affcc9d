/*
 * Runs one tagging pass over bTrain and bSearch through the owner's SampleSegmentLayer, guarded by
 * a completed flag that refuses a call made while a run on the same instance is in progress.
 * start11_ROI also signals the layer's eventX when done, while start does the same work without
 * signalling.
 */
using System;
using System.Threading;
using System.Drawing;
using Peldador.TransApplet80.Results_1N80;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.SmallSegment80;
using Peldador.TransApplet80.EntryPoint80;

namespace Peldador.TransApplet80.SampleSegment
{
    internal class Thread_SmallSegment1
    {
        private SampleSegment parent;
        /// <summary>
        /// Both bitmaps are set before start11_ROI or start, which pass them on unchanged.
        /// </summary>
        internal Bitmap bTrain;
        internal Bitmap bSearch;
        /// <summary>
        /// True when idle; cleared while Tagging_1_to_1ROI_start runs and set again after it
        /// returns.
        /// </summary>
        internal bool completed = true;

        public Thread_SmallSegment1(SampleSegment f1)
        {
            parent = f1;
            completed = true;
        }

        public void start11_ROI(Object o)
        {
            parent.abmSeg.appendText("Thread Entry Point!\n");
            if (!completed)
            {
                parent.abmSeg.appendText("Currently running! Please try again later!\n");
                return;
            }
            completed = false;
            parent.abmSeg.Tagging_1_to_1ROI_start(bTrain, bSearch);
            completed = true;
            parent.abmSeg.eventX.Set();
        }

        public void start()
        {
            parent.abmSeg.appendText("Thread Entry Point!\n");
            if (!completed)
            {
                parent.abmSeg.appendText("Currently running! Please try again later!\n");
                return;
            }
            completed = false;
            parent.abmSeg.Tagging_1_to_1ROI_start(bTrain, bSearch);
            completed = true;
        }        
    }
}
