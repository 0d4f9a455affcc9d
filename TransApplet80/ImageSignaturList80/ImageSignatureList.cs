/*
 * Holds signatures in insertion order with one shared cursor: Reset, then call CurrentItem and
 * Advance until EndOfList, with CurrentItem giving null past the end.
 */
using System.Collections.Generic;

namespace Peldador.TransApplet80.ImageSignaturList80
{
    // A cursor list of signatures (054's VideoFingerPrintList is the pattern).
    public class ImageSignatureList
    {
        private List<ImageSignature80.ImageSignature80> items = new List<ImageSignature80.ImageSignature80>();
        private int current = 0;

        /// <summary>
        /// Appends at the end, whatever the cursor position.
        /// </summary>
        internal void InsertAfter(ImageSignature80.ImageSignature80 s) { items.Add(s); }
        internal void clear() { items.Clear(); current = 0; }

        public long getN() { return items.Count; }
        public int getNUsed() { return items.Count; }

        // attributes per record
        public int getM() { return items.Count == 0 ? 0 : items[0].getNumberOfAttributes(); }

        public void Reset() { current = 0; }
        public bool EndOfList() { return current >= items.Count; }
        public ImageSignature80.ImageSignature80 CurrentItem() { return EndOfList() ? null : items[current]; }
        public void Advance() { current++; }
        /// <summary>
        /// AdvanceN can pass the end; EndOfList then reports true and CurrentItem returns null.
        /// </summary>
        public void AdvanceN(int n) { current += n; }
    }
}
