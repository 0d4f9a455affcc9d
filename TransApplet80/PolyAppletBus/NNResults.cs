namespace Peldador.PolyAppletBus
{
    // 001's match result: the 80 generation's one-row result.
    public class NNResults : Peldador.TransApplet80.Results_1N80.Results_1N
    {
    }
}
