/*
 * Builds an image library of signatures from a video file. The public class holds the text box,
 * picture box, helpers, library and signature filter. The internal layer reads and writes those
 * fields directly. The layer runs four steps in order: check that the file exists, open the video
 * reader, clear the library, then loop over the video. Each pass of the loop takes the current
 * frame, shows it, scales it to the normalized size if needed, computes a signature, labels it and
 * adds it to the library. A failing step writes a message and makes the whole call return null.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.ImageLibrary80;
using Peldador.TransApplet80.FlvInputB80;
using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.ImageSignatureFilter80;
using Peldador.TransApplet80.ImagePreProcessing80;

namespace Peldador.TransApplet80.VideoFrameSignatureLibrary
{
    /// <summary>
    /// Contract for turning a video file path into a filled image library, or null on failure.
    /// </summary>
    public interface I_VideoFrameSignatureLibrary
    {
        ImageLibrary getVideoFrameSignatureLibrary(String sFile);
    }

  /// <summary>
  /// Owns the shared state that VideoFrameSignatureLibraryLayer works on; the layer gets a back
  /// reference to this object.
  /// </summary>
  public class VideoFrameSignatureLibrary : I_VideoFrameSignatureLibrary
  {
      /// <summary>
      /// Created anew by step2_FlashObject on each call and freed when the frame loop finishes.
      /// </summary>
      internal FlvInputB80.FlvInputB80 guiVideoKey = null;
      internal System.Windows.Forms.RichTextBox richTextBox1;
      private System.Windows.Forms.PictureBox pictureBox1;

      internal Helper80.Helper80 h80;
      internal ImageLibrary keyLib;
      internal ImagePreProcessing80.ImagePreProcessing80 ipp80;
      /// <summary>
      /// Overwritten for every frame by signature_Key_Signature, then labelled and added to keyLib
      /// in step4_start.
      /// </summary>
      public ImageSignature80.ImageSignature80 imageSignature;
      public ImageSignatureFilter80.ImageSignatureFilter signatureFilter;

      private VideoFrameSignatureLibraryLayer myLayer;
      /// <summary>
      /// Frames whose size differs from normalizedW by normalizedH are resized to it before the
      /// signature is taken.
      /// </summary>
      public int normalizedW = 320;
      public int normalizedH = 240;

      /// <summary>
      /// The text box is shared by the helper, library and preprocessing objects, so all their
      /// messages go to one place.
      /// </summary>
      public VideoFrameSignatureLibrary(System.Windows.Forms.RichTextBox r, System.Windows.Forms.PictureBox p, ImageSignatureFilter80.ImageSignatureFilter signatureFilter1)
      {
          richTextBox1 = r;
          pictureBox1 = p;
          h80 = new Helper80.Helper80(r);
          keyLib = new ImageLibrary(richTextBox1);
          ipp80 = new ImagePreProcessing80.ImagePreProcessing80(richTextBox1);
          signatureFilter = signatureFilter1;
          myLayer = new VideoFrameSignatureLibraryLayer(this);
      }
      public ImageLibrary getVideoFrameSignatureLibrary(String sFile)
      {
          return myLayer.getVideoFrameSignatureLibrary(sFile);
      }
      private delegate void setPictureDelegate(System.Drawing.Bitmap bTmp);
      /// <summary>
      /// When called off the UI thread, Invoke runs this same method on the control's thread and
      /// waits for it; that call then takes the else branch.
      /// </summary>
      internal void setPicture(Bitmap bTmp)
      {
          if (pictureBox1.InvokeRequired)
          {
              setPictureDelegate d = new setPictureDelegate(setPicture);
              pictureBox1.Invoke(d, new object[] { bTmp });
          }
          else
          {
              
              // The box keeps a reference to the bitmap, so the frame stays alive after the loop
              // drops its own references.
              pictureBox1.Image = bTmp; 
              pictureBox1.Refresh();
          }
      }
       internal void appendText(String s)
      {
          h80.appendText(s);
      }
       internal void setText(String s)
      {
          h80.setText(s);
      }

      /// <summary>
      /// Only drops references and disposes nothing; afterwards getVideoFrameSignatureLibrary
      /// throws a NullReferenceException because myLayer is null.
      /// </summary>
      public void free()
      {
          richTextBox1 = null;
          pictureBox1 = null;
          h80 = null;
          keyLib = null;
          ipp80 = null;
          signatureFilter = null;
          myLayer = null;
      }
  }

  class VideoFrameSignatureLibraryLayer
  {
      VideoFrameSignatureLibrary f;
      /// <summary>
      /// With canPrint false, every step trace is silent; error messages and per-frame progress
      /// still print.
      /// </summary>
      Boolean canPrint = false;

      Bitmap bTempInitial;
      Bitmap bTemp;
      /// <summary>
      /// Holds the most recent non-null frame, used when the reader returns a null image.
      /// </summary>
      Bitmap bLastGoodImage;

      internal VideoFrameSignatureLibraryLayer(VideoFrameSignatureLibrary f1)
      {
          f = f1;
      }

      internal Boolean step1_checkFile(String sTmp)
      {
          //                                     system check point1: check if there is a video file

          if (canPrint) f.appendText("Step 1.\n");

          // A null path and a path to a missing file both give the same message and stop the run.
          if (sTmp == null)
          {
                f.appendText("Please Select A Key Video Clip!\n");
                return false;
          }
          if (!System.IO.File.Exists(sTmp))
          {
                f.appendText("Please Select A Key Video Clip!\n");
                return false;
          }


        return true;
      }
      internal Boolean step2_FlashObject(String sTmp)
      {
          try
          {
              
              //                                                  system point 2: flash kit
              if (canPrint) f.appendText("Step 2.\n");

              // The previous reader, if any, is dropped before a new one is opened on the file.
              f.guiVideoKey = null;
              f.guiVideoKey = new FlvInputB80.FlvInputB80(sTmp,f.richTextBox1);
              if (canPrint) f.appendText("Step 2.object created\n");
              if (f.guiVideoKey == null)
              {

                  f.appendText("Please Select A Key Video Clip!\n");
                  return false;
              }
              
              // A reader that opened but reports a false status is treated the same as a failed
              // open.
              if (!f.guiVideoKey.getStatus())
              {
                  f.appendText("Please Select A Key Video Clip!\n");
                  return false;
              }
          }
          catch (System.AccessViolationException d)
          {
              f.appendText(d.Message);
              return false;
          }
          catch (System.Exception c)
          {
              f.appendText(c.ToString());
              return false;
          }
          
          
          return true;
      }
      internal Boolean step3_ClearLib()
      {
           //                                       system check point 3, layer 3: clear key library...
            
          if (canPrint) f.appendText("Step 3.\n");
          
         
          // The library is one instance reused across calls, so this also empties any library
          // returned by an earlier call.
          f.keyLib.clear();
          return true;
      }

      

    
      public Boolean signature_Key_Signature()
      {
           if (bTemp == null)
            {
                f.appendText("Please enter a valid Key!\n");
                return false;
            }

            f.imageSignature = null;
            // Signs the normalized frame in bTemp; the path, name and ID arguments are generic
            // text that step4_start replaces with real values afterwards.
            f.imageSignature = f.signatureFilter.getSignature(bTemp, "path", "name", "ID", 0, 0, 0, 0);
            if (f.imageSignature == null) return false;
            return true;
      }

      private String getIDNumber(int i)
      {
          // Left-pads to six digits: 7 gives "000007", 1234 gives "001234". Values of one million
          // or more are returned unpadded, so 1000000 gives "1000000".
          if (i < 10) return "00000" + i;
          if (i < 100) return "0000" + i;
          if (i < 1000) return "000" + i;
          if (i < 10000) return "00" + i;
          if (i < 100000) return "0" + i;
          return "" + i;
      }
      
      
      internal Boolean step4_start(String sTmp)
      {
          Boolean canInput = false;

          if(canPrint)f.appendText("Step 4.\n");

          int iCount = 0;
          int total = -1;
          int miniTotal = -1;

          try
          {

             // Used only in the progress text; 12.7 seconds gives 13.
             total = (int)f.guiVideoKey.getNumberOfSeconds() + 1;
               miniTotal = 0;

              // Rewinds the reader so the loop starts from the beginning of the stream.
              f.guiVideoKey.reset();

              // for every second, do 1 times:                                                                       
              while (!f.guiVideoKey.endOfList())
              {
                  if (canPrint) f.appendText("Loop Begining\n");
                  // check ready.
                  if(!f.guiVideoKey.getStatus()){
                      f.appendText("Not ready!\n");
                      return false;
                  }
                  if (canPrint) f.appendText( "" + f.guiVideoKey.currentFrameNumber() + " " + f.guiVideoKey.getNumberOfFrames() + "\n");
                  
                  f.appendText("" + iCount + " of " + total + " seconds\n");
                  // Replaces the whole text box on every tenth pass (miniTotal 0, 10, 20, ...),
                  // which keeps the appended progress lines from piling up.
                  if (!canPrint && (miniTotal % 10 == 0)) f.setText("" + iCount + " of " + total + " seconds\n");
                  
                  // for every 24 frames, do the following:
                    if (canPrint) f.appendText("advance 24 packet\n");
                  
                  // The reader is advanced before the frame is read, so the first image taken is
                  // the one after the first advance.
                  f.guiVideoKey.advance();
                  if (canPrint) f.appendText("" + f.guiVideoKey.currentFrameNumber() + " " + f.guiVideoKey.getNumberOfFrames() + "\n");
                  
                  if (!f.guiVideoKey.getStatus())
                  {
                      f.appendText("Not ready!\n");
                      return false;
                  }
                  // invoke the last image for the last frame
                  if (canPrint) f.appendText("take this packet, get image\n");
                  
                   bTempInitial = null;
                   bTemp = null;
                  // Drops the loop's own references to the previous frames and forces a collection
                  // before the next bitmap is decoded.
                  GC.Collect();

                  bTempInitial = f.guiVideoKey.currentItem();
                  
                   if (canPrint) f.appendText("" + f.guiVideoKey.currentFrameNumber() + " " + f.guiVideoKey.getNumberOfFrames() + "\n");
                  
                  if (!f.guiVideoKey.getStatus())
                  {
                      f.appendText("Not ready!\n");
                      return false;
                  }
                  
                  if (canPrint) f.appendText("set last good image\n");
                    // A null frame reuses the last good image. If the very first frame is null,
                    // there is none yet, and the check below ends the run.
                    if (bTempInitial == null)
                    {
                        f.appendText("Null image in add_Key! \n");
                        bTempInitial  = bLastGoodImage;
                    }
                    else
                    {
                        bLastGoodImage = null;
                        bLastGoodImage = bTempInitial;
                    }

                  // make sure the current image is valid!
                    if (bTempInitial == null)
                    {
                        f.appendText("Null image in decoding the current image from video stream! \n");
                        return false;
                    }

                  // display the current image in the picture box.

                  if (canPrint) f.appendText("display image\n");

                    f.setPicture(bTempInitial);
                    
                  // get the B/W signature of the current image
                    if (canPrint) f.appendText("image processing\n");
                    bTemp = null;
                    // Reuses the frame as is when it is already 320 by 240; otherwise a resized
                    // copy from ipp80 is used.
                    if (bTempInitial.Width == f.normalizedW && bTempInitial.Height == f.normalizedH)
                    {
                        bTemp = bTempInitial;
                    }
                    else
                    {
                        bTemp = f.ipp80.getImageInPixelSize(bTempInitial, f.normalizedW, f.normalizedH);
                    }
              
                    if (canPrint) f.appendText("get signature\n");
                  
                  // Any signature failure aborts the whole video, not just this frame.
                  canInput = signature_Key_Signature();

                  if (!canInput)
                  {
                      f.appendText("Key Signature Fails!\n");
                      return false;
                  }


                  // create the signature object
                  String sTmp2 = sTmp;
                  String dir = f.h80.getDirectory(sTmp2);
                  String name = f.h80.getFileName(sTmp2);
                  // ID is the file's ID, an underscore, then the zero-padded frame index; index 12
                  // gives a suffix of "_000012".
                  String filename = f.h80.getIDFromFileName(name) + "_" + getIDNumber(miniTotal);

                  if (canPrint) f.appendText(dir + "\n" + filename + "\n" + name + "\n");
                  
                  f.imageSignature.setID(filename);
                    f.imageSignature.setImageName(name);
                    f.imageSignature.setImagePath(dir);
                    if (canPrint) f.appendText("status = " + f.imageSignature.getStatus() + "\n");
                    // The status is set to 1 after the signature has been labelled, before it is
                    // added to the library.
                    f.imageSignature.setStatus(1);

                    if (canPrint)
                    {
                        f.appendText(f.imageSignature.toString() + "\n");
                        f.appendText("M = " + f.imageSignature.getNumberOfAttributes() + "\n");
                        f.appendText("M = " + f.imageSignature.getNumberOfFields()+ "\n");
                    }
                 
                    // add the object to the image library

                    if (miniTotal == 0)
                    {
                        // Only the first frame goes through addFirstSignature; every later frame
                        // uses addSignature.
                        canInput = f.keyLib.addFirstSignature(f.imageSignature);
                    }
                    else
                    {
                        canInput = f.keyLib.addSignature(f.imageSignature);
                    }
                  
                
                  if (!canInput)
                  {
                      f.appendText("Adding Signature Fails!\n");
                      return false;
                  }
                  if (canPrint) f.appendText("end loop: " + f.guiVideoKey.endOfList() + "\n");
                  iCount++;
                  miniTotal++;
              }

              // Reached only when the loop ends because endOfList is true.
              f.guiVideoKey.free();
          }
          catch (System.AccessViolationException d)
          {
              f.appendText(d.Message);
              return false;
          }
          catch (System.Exception c)
          {
              f.appendText(c.ToString());
              return false;
          }
          return true;
      }
      /// <summary>
      /// Runs the four steps in order, each depending on the state the previous one left. On
      /// success it returns f.keyLib itself, not a copy.
      /// </summary>
      internal ImageLibrary getVideoFrameSignatureLibrary(String sFile)
      {
          Boolean canInput = step1_checkFile(sFile);
          if (!canInput)
          {
              return null;
          }

          canInput = step2_FlashObject(sFile);
          if (!canInput) return null;

            canInput = step3_ClearLib();
            if (!canInput)
            {
                f.appendText("Image Library Fails!\n");
                return null;
            }
            if (canPrint) f.appendText("start\n");

              canInput = step4_start(sFile);
              if (!canInput) return null;
            
          
          return f.keyLib;
      }
  }
}
