/*
 * Keeps a fixed-size array of match records, each built up front with the same size argument, with
 * index-checked reads and writes; a write hands the value to the stored record's own set instead
 * of replacing the slot.
 */
namespace Peldador.TransApplet80.Utility80 {
    class abmBioLayerBioMatchRecordArray {
        
        public abmBioLayerBioMatchRecord[] ta;
        int N;
        
        public abmBioLayerBioMatchRecordArray(int n,int m){
            N=n;
            ta=new abmBioLayerBioMatchRecord[N];
            for(int i=0;i<N;i++) {
                ta[i]=new abmBioLayerBioMatchRecord(m);
            }
        }

        //for [] equivalent call only;
        internal abmBioLayerBioMatchRecord get(int i)
        {
            // An index outside 0..N-1 returns null rather than throwing.
            if ((i>=0)&&(i<N)) {
                return ta[i];
            } else {
                return null;
            }
        }
        
        internal int getN() {
            return N;
        }

        internal void set(abmBioLayerBioMatchRecord x,int i)
        {
            // An index outside the range is silently ignored.
            if ((i>=0)&&(i<N)) {
                ta[i].set(x);
            }
        }
        
    }
    
    

}
