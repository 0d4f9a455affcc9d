namespace Peldador.TransApplet80.Helper80
{
    // Opens a result file with the desktop's program for it (007's abmBioLayerBioFile.openFile).
    public class abmBioLayerBioFile
    {
        private MessageWindow msg;

        public abmBioLayerBioFile(MessageWindow msg1)
        {
            msg = msg1;
        }

        // false where there is no desktop to open it
        public bool openFile(string file)
        {
            return new Helper80(msg.display3).openFile(file);
        }
    }
}
