/*
 * Adds no members; it only passes the owning engine to MatchingEngineUSData so that the shared
 * settings get built.
 */
using System.Windows.Forms;

using Peldador.TransApplet80.Helper80;

using Peldador.TransApplet80.Results_1N80;
using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.ImageSignaturList80;
using Peldador.TransApplet80.ImageLibrary80;

namespace Peldador.TransApplet80.MatchingEngineUS80
{
		public class MatchingEngineUSLow:MatchingEngineUSData	{
		public   MatchingEngineUSLow(MatchingEngineUS80 abmbln1) : base(abmbln1) 	{
		}
	}
}
