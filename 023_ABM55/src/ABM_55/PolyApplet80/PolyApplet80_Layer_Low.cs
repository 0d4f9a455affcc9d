using Peldador.TransApplet80.Results_1N80;



namespace Peldador.PolyApplet80
{
    /////////////////////////////////////////////////////////////////////////
    //  Low Layer
    /////////////////////////////////////////////////////////////////////////

     class PolyApplet80_Layer_Low : PolyApplet80_Layer_Data
     {


         /*
         *
         * General Parameter Set Up
         *
         **/
        internal PolyApplet80_Layer_Low(PolyApplet80 a1): base(a1)
        {
        }

    }
}
