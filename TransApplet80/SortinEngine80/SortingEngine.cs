using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Peldador.TransApplet80.ImageSignaturList80;

namespace Peldador.TransApplet80.SortinEngine80
{
    // Puts a signature library in the order of attribute 0 (the number of "on" cells), which 045's
    // binary-search index needs, and tells whether a library is in that order.
    public class SortingEngine
    {
        private Helper80.Helper80 h80;

        public SortingEngine(RichTextBox display)
        {
            h80 = new Helper80.Helper80(display);
        }

        public bool isSorted(ImageLibrary80.ImageLibrary lib)
        {
            ImageSignatureList list = lib.getList();
            int previous = int.MinValue;
            for (list.Reset(); !list.EndOfList(); list.Advance())
            {
                if (list.CurrentItem().getSignatureAttributes(0) < previous) return false;
                previous = list.CurrentItem().getSignatureAttributes(0);
            }
            return true;
        }

        // ascending on attribute 0; records of one sum keep their order
        public bool sort(ImageLibrary80.ImageLibrary lib)
        {
            ImageSignatureList list = lib.getList();
            List<ImageSignature80.ImageSignature80> records = new List<ImageSignature80.ImageSignature80>();
            for (list.Reset(); !list.EndOfList(); list.Advance()) records.Add(list.CurrentItem());
            lib.clear();
            foreach (ImageSignature80.ImageSignature80 s in records.OrderBy(s => s.getSignatureAttributes(0))) lib.addSignature(s);
            h80.appendText(records.Count + " signatures sorted on attribute 0.\n");
            return true;
        }
    }
}
