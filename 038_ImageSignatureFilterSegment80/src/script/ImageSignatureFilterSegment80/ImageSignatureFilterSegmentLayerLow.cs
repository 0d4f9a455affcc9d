/*
 * Declares the four segment-library calls that the layer offers. Model-based and sample-based
 * segmentation each come in a single-image and a multi-image form. Each call returns a success
 * flag and takes fileName for its later step.
 */
using System;
using Peldador.TransApplet80.EntryPoint80;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.ModelBasedSegments;
using Peldador.TransApplet80.SampleSegment;

namespace Peldador.TransApplet80.ImageSignatureFilterSegment80
{
    internal interface I_ImageSignatureFilterSegment80
    {
        //special Segments
        bool getSegmentLibrary_Modelbased(String imageAbsolutePath, String fileName);
        bool getSegmentLibrary_Modelbased(String[] imageAbsolutePath, String fileName);

        //ABM Based Segments
        bool getSegmentLibrary_Samplebased(String imageAbsolutePath, String sampleImageAbsolutePath, String fileName);
        bool getSegmentLibrary_Samplebased(String[] imageAbsolutePath, String sampleImageAbsolutePath, String fileName);
    }
}
