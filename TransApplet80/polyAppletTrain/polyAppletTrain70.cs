/*
 * Gives the 80-generation trainer the polyAppletTrain70 name; its constructor passes both
 * arguments to the base unchanged.
 */
using Peldador.PolyAppletBus;
using Peldador.TransApplet70.Helper70;

namespace Peldador.polyAppletTrain
{
    // 001's trainer: the 80 generation's.
    public class polyAppletTrain70 : Peldador.PolyApplet80.polyAppletTrain80
    {
        public polyAppletTrain70(Helper70 h70, GlobalData gd) : base(h70, gd)
        {
        }
    }
}
