using System.Collections.Generic;

namespace Peldador.PolyApplet80
{
    // The integer list behind GlobalData's draw tables: filled in order by the trainer, read with a
    // cursor by the matching engine. Past the end, CurrentItem gives the end marker 65000.
    public class IntList
    {
        internal const int End = 65000;
        private List<int> items = new List<int>();
        private int current;

        public void InsertAfter(int x) { items.Add(x); }

        public void Reset() { current = 0; }

        public int CurrentItem() { return current < items.Count ? items[current] : End; }

        public void Advance() { current++; }

        public void AdvanceN(int n) { current += n; }
    }
}
