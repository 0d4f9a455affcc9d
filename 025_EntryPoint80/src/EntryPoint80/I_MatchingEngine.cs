/*
 * Declares an engine that is fed a library and a signature generator; its findMatch overloads
 * return the concrete Results_1N, not I_Results_1N.
 */
namespace Peldador.TransApplet80.EntryPoint80
{
    public interface I_MatchingEngine
    {
        bool setLibrary(I_ImageLibrary lib);
        bool setSignature(I_SignatureGenerator sig);
        Results_1N findMatch();
        Results_1N findMatch(I_ImageSignature sig);
        bool findMatchNM(string a1, string b1);
    }
}
