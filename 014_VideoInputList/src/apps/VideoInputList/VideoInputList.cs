namespace Peldador.TransApplet80.VideoInputList {
    public class VideoInputList {
        /// <summary>
        /// Starts at zero.
        /// </summary>
        public int status = 0;
        /// <summary>
        /// Each array field from here down stays null until assigned, and nothing here keeps their
        /// lengths equal.
        /// </summary>
        public string[] imageAbsoultePath;
        public string[] VideoID;
        public string[] VideoName;
        public string[] VideoPath;
        public string[] key0;
        public string[] key1;
        public string[] key2;
        public string[] key3;
        public string[] key4;
    }
}
