/*
 * Public wrapper through which a host starts and stops the inherited full-image monitor. start
 * refuses when the base's canstart is false. Otherwise it resets lm_mr_4in1.j and calls monitor
 * with AreaNumber + 6. stop clears both timer6.Enabled and the separate timer6_Enabled flag.
 * GetSignature and AutoRetrain store only their owner.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MainFullImageMatchingPC
{
  // The Dll's public start, on 041's MainFullImageMatching: start() runs the live monitor until stop().
  public class MainFullImageMatchingPC : MainFullImageMatchingPCLow
  {
    public MainFullImageMatchingPC(Panel panel1, string alertDir, string samp1edir1, string imageOutputFolder, string dataDir,
      string outputFile, Point Parent, RichTextBox r, PictureBox picBox, int FaultTolerancescale, int Blurring, int Sensitivity, int Threshold)
      : base(panel1, alertDir, samp1edir1, imageOutputFolder, dataDir, outputFile, Parent, r, picBox, FaultTolerancescale, Blurring, Sensitivity, Threshold)
    {
    }

    public bool start()
    {
      if (!canstart)
      {
        return false;
      }
      // j is reset on every start, so a restart after stop begins from 0 again.
      lm_mr_4in1.j = 0;
      lm_mr_4in1.monitor(points.AreaNumber + 6);
      return true;
    }

    public bool stop()
    {
      // Both the timer and the flag are cleared; stop always reports true.
      timer6.Enabled = false;
      timer6_Enabled = false;
      return true;
    }
  }

  // 042 only constructs these two (044's MainSegmentImageMatchingPC has the full ones)
  internal class GetSignature
  {
    private MainFullImageMatchingPCLow f;

    public GetSignature(MainFullImageMatchingPCLow f1)
    {
      f = f1;
    }
  }

  internal class AutoRetrain
  {
    internal MainFullImageMatchingPCLow f;

    public AutoRetrain(MainFullImageMatchingPCLow f1)
    {
      f = f1;
    }
  }
}
