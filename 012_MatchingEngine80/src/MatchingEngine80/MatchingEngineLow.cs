/*
 * Adds no members; it only passes the engine to MatchingEngineData.
 */
using System.Windows.Forms;
namespace Peldador.TransApplet80.MatchingEngine80
{
    public class MatchingEngineLow : MatchingEngineData
    {
        public MatchingEngineLow(MatchingEngine abmbln1) : base(abmbln1) { }
    }
}
