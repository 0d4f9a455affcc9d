namespace Peldador.PolyAppletBus
{
    // 001's GlobalData: the 80 generation's, under the 70 names of two of its fields.
    public class GlobalData : Peldador.PolyApplet80.GlobalData
    {
        public int weightCut { get { return internalweightCut; } set { internalweightCut = value; } }
        public int type { get { return imagetype; } set { imagetype = value; } }
    }
}
