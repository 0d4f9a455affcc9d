/*
 * Hides the base match11 overloads with versions that return NNResults. The int overload converts
 * the array through toChars, and the char overload passes a fresh NNResults to the base's
 * two-argument match11 and casts the result back.
 */
using Peldador.PolyAppletBus;
using Peldador.TransApplet70.Helper70;

namespace Peldador.PolyAppletMatching
{
    // 001's matcher: the 80 generation's, giving its one-row result as NNResults.
    public class PolyAppletMatching70 : Peldador.PolyApplet80.PolyAppletMatching80
    {
        public PolyAppletMatching70(Helper70 h70, GlobalData gd) : base(h70, gd)
        {
        }

        public new NNResults match11(int[] matchArray)
        {
            return match11(Peldador.PolyApplet80.polyAppletTrain80.toChars(matchArray));
        }

        public new NNResults match11(char[] matchArray)
        {
            return (NNResults)match11(matchArray, new NNResults());
        }
    }
}
