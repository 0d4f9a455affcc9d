namespace Peldador.TransApplet80.ImageList80
{
    // A cursor over a list of strings (paths, IDs, names, scores); next and previous wrap around.
    public class ImageList80
    {
        private string[] list;
        private int index;

        public void setList(string[] list1)
        {
            list = list1;
            index = 0;
        }

        public bool getStatus()
        {
            return list != null && list.Length > 0;
        }

        public string getFirst()
        {
            index = 0;
            return list[index];
        }

        public string getNext()
        {
            index = (index + 1) % list.Length;
            return list[index];
        }

        public string getPrevious()
        {
            index = (index - 1 + list.Length) % list.Length;
            return list[index];
        }
    }
}
