/*
 * Exposes the matching interface by passing every call unchanged to one
 * PolyAppletMatchingEngineLayer built from the same helper and global data. It adds no logic of
 * its own, so all matching behaviour comes from that layer.
 */
using System;
using Peldador.TransApplet80.SmallSegment80;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.Results_1N80;

namespace Peldador.PolyApplet80
{
    public class PolyAppletMatchingEngine80: I_PolyAppletMatchingEngine80 
    {
        PolyAppletMatchingEngineLayer pmeLayer ; 
        public PolyAppletMatchingEngine80(Helper80 h80a, GlobalData gd)
        {
            // The layer is created once for each engine instance and reused by every later call.
            pmeLayer = new PolyAppletMatchingEngineLayer( h80a, gd); 
        }

        public  long match11(int ones, char[] possibility)
        {
            return pmeLayer.match11(ones, possibility); 
        }

        public  Results_1N getROI(int ones, char[] possibility, String matchingDir, String matchingFileName, String matchingID)
        {
            return pmeLayer.getROI(ones, possibility, matchingDir, matchingFileName, matchingID); 
        }
        /// <summary>
        /// This overload differs from the one above only by the extra fCode, which is passed
        /// through untouched.
        /// </summary>
        public Results_1N getROI(int ones, char[] possibility, String matchingDir, String matchingFileName, String matchingID, int fCode)
        {
            return pmeLayer.getROI(ones, possibility, matchingDir, matchingFileName, matchingID, fCode); 
        }
    }
}
