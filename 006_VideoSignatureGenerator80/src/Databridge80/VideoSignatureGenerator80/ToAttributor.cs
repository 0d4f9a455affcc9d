/*
 * Turns the selected filter into a signature: it initializes the attribute source, reads one
 * attribute value per filter index, then adds the count of positive values to the first slot.
 */
using System;

namespace Peldador.TransApplet80.VideoSignatureGenerator80
{
    class ToAttributor
    {

        private VideoSignatureGeneratorLayer a;

        public ToAttributor(VideoSignatureGeneratorLayer a1)
        {
            a = a1;
        }


        public int[] getTemplate()
        {
            int s = a.getTeamplateSize();

            int[] iarr = new int[s];

            
            try
            {
                a.attibuttes.initialization();

                

                for (int i = 0; i < s; i++)
                {
                    
                    iarr[i] = a.attibuttes.getAttributes(a.theBioFilter[i]);

                }

                int nonzero = 0;

                for (int i = 0; i < s; i++)
                {
                    if (iarr[i] > 0) nonzero++;
                }

                // Example: values {5, 0, 3} give a count of 2, so slot 0 becomes 7.
                iarr[0] += nonzero;

                
            }
            catch (Exception ex)
            {
                // Errors are logged and the partly filled array is returned, with unread slots
                // left at 0.
                a.appendText(ex.ToString() + "\n");
            }

            return iarr;
        }


    }
}
