using System;
using Peldador.TransApplet80.ImageLibrary80;

namespace MainFullImageMatchingPC
{
    // The signatures of the retrain source's images (ID = file name without extension, as 019's
    // match.txt names them), written to outputFile as a signature library.
    internal class Thread_Signature
    {
        private MainSegmentImageMatchingPCLow f;
        internal string outputFile;
        internal int searchLimit;

        internal Thread_Signature(MainSegmentImageMatchingPCLow f1)
        {
            f = f1;
        }

        internal void signatureThreadStartWithLimit(object notUsed)
        {
            string[] images = f.autoRetrain.guiSource.libraryList.imageAbsoultePath;
            ImageLibrary lib = new ImageLibrary(f.richTextBox1);
            for (int i = 0; i < images.Length && i < searchLimit; i++)
                lib.addSignature(f.script.signatureFilter.getSignature(images[i], f.h80.getIDFromFileName(f.h80.getFileName(images[i])), 0, 0, 0, 0));
            if (lib.backup(outputFile)) f.h80.appendText(lib.getNumberOfSigutures() + " signatures written to " + outputFile + "\n");
        }
    }
}
