/*
 * Declares a single method that maps a string argument to a Results_1N result.
 */
namespace Peldador.TransApplet80.ColorSegment {
public interface I_ConnectionSegment {
    Peldador.TransApplet80.Results_1N80.Results_1N getConnectionSegment(string b);
}
}
