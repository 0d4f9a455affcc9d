/*
 * Two-phase contract, each step reporting a bool. One phase turns a training bitmap into a
 * DataStruction_Key_HarrFeature. The other takes a match bitmap plus such a value and returns
 * rectangles and integer scores.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Peldador.TransApplet80.HarrFilter {
    interface I_HarrFilter {
        bool setTrainImage(Bitmap bTrain);
        bool trainStart();

        bool showTrainResult();
        DataStruction_Key_HarrFeature getTrainResults();


        bool setMatchImage(Bitmap bMatch);
        bool setTrain(DataStruction_Key_HarrFeature dsKeyHaarFeature_Key);

        bool matchStart();

        bool showMatchResult();
        List<Rectangle> getResultRectangle();
        List<int> getResultScore();


    }
}
