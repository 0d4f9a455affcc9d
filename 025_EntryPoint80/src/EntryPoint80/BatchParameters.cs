namespace Peldador.TransApplet80.EntryPoint80
{
    // The parameter holder of I_Batch.setParameters / getParameters.
    public class BatchParameters
    {
    }
}
