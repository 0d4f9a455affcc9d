/*
 * Holds a fixed row of M strings, with range-checked reads and writes and a copy from another
 * record.
 */
namespace Peldador.TransApplet80.Utility80 {
    class abmBioLayerBioMatchRecord {
        
        public string[] t;
        
        int M;

        public abmBioLayerBioMatchRecord(int m) {
            M=m;
            t=new string[M];
        }

        //only for t[] equivalent call;
        public string get(int i)
        {
            if ((i>=0)&&(i<M)) {
                return t[i];
            } else {
                // Out-of-range reads return the string "-1" rather than throwing.
                return "-1";
            }
        }

        internal int getM() {
            return M;
        }
        internal string[] getData() {
            return t;
        }

        internal void set(string x,int i)
        {
            if ((i>=0)&&(i<M)) {
                t[i]=x;
            }
        }

        internal void set(abmBioLayerBioMatchRecord x)
        {
            // Copies through get, so slots beyond the source's size become "-1".
            for(int i=0;i<M;i++) {
                t[i]=x.get(i);
            }
        }

    }

}
