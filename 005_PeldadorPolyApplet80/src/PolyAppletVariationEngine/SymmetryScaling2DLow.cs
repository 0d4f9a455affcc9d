/*
 * Provides the low-level steps for scaling a 2D pattern held in a flat char array of gd.N cells.
 * Cells at '1' or above are active, and the span from gd.bm_SymStart to gd.bm_SymEnd holds a grid
 * gd.bm_SymxDim wide and gd.bm_SymyDim high. step1_Upperleft moves the active cells so their
 * bounding box starts at the grid origin and reports the box size, step2_SmallestSegmentLength
 * picks a reduction factor per axis from that size, and step3_DmallestPattern uses those factors
 * to shrink the pattern. step4_Scalingxy_1pattern then enlarges a small pattern into a larger box
 * at a chosen offset, while trainSingleArray and translationTrain pass finished patterns on to the
 * gd lists or to the engine.
 */
namespace Peldador.PolyApplet80 {
	class SymmetryScaling2DLow : SymLow {



        /// <summary>
        /// Engine this object works for: its h70 and gd go to the base constructor, and
        /// translationTrain calls its Translation2D.
        /// </summary>
        protected PolyAppletVariationEngine80 a;
        internal  SymmetryScaling2DLow(PolyAppletVariationEngine80 a1) : base(a1.h70,a1.gd) {
            a = a1;
        }

        /// <summary>
        /// Resets the first gd.N cells to '0' so one buffer can be reused between scaling passes; c
        /// must hold at least gd.N elements.
        /// </summary>
        protected void initc(  char[] c ) {
            for (int i=0;i<gd.N;i++)
                c[i] = '0';
        }


        /**!
         * low level functions for train of variations
         */
        protected void trainSingleArray(char[] a) {
            // The parameter a hides the engine field a inside this method.
            int i;
            int sum = 0;
            for (i = 0; i < gd.N; i++)
            {
                if (a[i] >= '1') sum++;
            }
            // Only patterns covering fewer than half the grid are recorded, using integer
            // division: on a 10 by 10 grid 49 active cells are recorded and 50 are not; on 5 by 5
            // the limit is 12.
            if (sum < gd.bm_SymxDim * gd.bm_SymyDim / 2)
            {
                gd.bm_order.InsertAfter(sum);
                int xmin = xmin2D(a), xmax = xmax2D(a);
                int width = gd.bm_SymxDim;
                int ymin = ymin2D(a), ymax = ymax2D(a);
                int height = gd.bm_SymyDim;
                int xlength = xmax - xmin + 1;
                int ylength = ymax - ymin + 1;
                // Appends a five-entry record in a fixed order (xmin, ymin, width, height, then
                // 0), so anything reading bm_aux must read the entries in the same order.
                gd.bm_aux.InsertAfter(xmin);
                gd.bm_aux.InsertAfter(ymin);
                gd.bm_aux.InsertAfter(xlength);
                gd.bm_aux.InsertAfter(ylength);
                gd.bm_aux.InsertAfter(0);

                for (i = 0; i < gd.N; i++)
                {
                    if (a[i] >= '1')
                    {
                        // Each active cell adds an index/value pair, so a '3' at index 14 appends
                        // 14 and then 3.
                        gd.bm_index.InsertAfter(i);
                        gd.bm_index.InsertAfter(a[i] - '0');
                    }
                }
            }
        }

        protected bool translationTrain(char[] array, int increment) {
            int sum = 0;
            for (int i = 0; i < gd.N; i++)
                if (array[i] >= '1') sum++;
            // Unlike trainSingleArray, the count here covers all gd.N cells, not only the grid
            // span, and the engine's result is returned unchanged.
            return a.Translation2D(sum, array, increment);
        }




        //stepxy is another scaling method, we just implement here
        //clean the lines and some unnecessary signals;
        //find the smallest segments
        //step 2 shrink the scaling data
        //and extended to 2D cases
        //some detailed changes have been made
        //and we called this method as diagonalize the train pattern.
        protected int step1_Upperleft(char[] position, //char &position
                            char[]  temp,// char &temp
                            int[] smallSegLengthxy) {
            int sum = 0;
            int i;
            // Both sizes start at -1 so callers can detect the early returns below; step3 and
            // step4 reject -1.
            smallSegLengthxy[0] = -1;
            smallSegLengthxy[1] = -1;

            if (gd.bm_SymxDim * gd.bm_SymyDim == 0) return -1;

            // Counts active cells in the grid span only, with bm_SymEnd included.
            for (i = gd.bm_SymStart; i <= gd.bm_SymEnd; i++)
            {
                if (position[i] >= '1') sum++;
            }
            if (sum == 0) return -1;

            int xsmin, xsmax, ysmin, ysmax;
            int xlength, ilength, j, jlength, k;
            xsmin = xmin2D(position);
            xsmax = xmax2D(position);
            ysmin = ymin2D(position);
            ysmax = ymax2D(position);

            // Bounding-box size on each axis, for example xmin 3 and xmax 7 give 5.
            xlength = xsmax - xsmin + 1;
            ilength = ysmax - ysmin + 1;

            smallSegLengthxy[0] = xlength;
            smallSegLengthxy[1] = ilength;

            // Cells outside the grid span are copied unchanged and cells inside it are cleared;
            // only cells at or after the box's top-left index are then written at their
            // coordinates shifted by (-xsmin, -ysmin).
            for (i = 0; i < gd.N; i++)
            {
                temp[i] = '0';
                if (i < gd.bm_SymStart)
                    temp[i] = position[i];
                else if (i > gd.bm_SymEnd)
                    temp[i] = position[i];
                else if (i >= gd.bm_SymStart + xsmin + ysmin * gd.bm_SymxDim)
                {
                    j = ptox(i);
                    jlength = ptoy(i);
                    j = j - xsmin;
                    jlength = jlength - ysmin;
                    k = xytop(j, jlength);
                    temp[k] = position[i];
                }
            }
            return 1;
        }


        //extend from 1d to 2d
        protected bool step2_SmallestSegmentLength( //char &bbb
            char[] bbb,int lengthx,//int length_x,
            int lengthy,//int length_y,
            int[] xyout ) { 
            int j;
            int sum = 0;
            int tempvalue=0;
            // Defaults to -1 so a false return leaves a value that step3 treats as failure.
            xyout[0] = xyout[1] = -1; 
	        if (gd.N == 0) return false;
            
	        // This count stops before bm_SymEnd, unlike step1, which includes it.
	        for (j=gd.bm_SymStart;j<gd.bm_SymEnd;j++) 
                if (bbb[j] >='1') sum++;
            if (sum == 0) return false;

            tempvalue = lengthx;
            // A length of 10 or less keeps factor 1, 11 to 30 gives 2, and longer uses
            // gd.scalingType_ScaleDownFactor; lengths 8 and 25 give {1, 2}.
            if (tempvalue <=10) {
                xyout[0] = 1;
            } else if (tempvalue <=30) {
                xyout[0] = 2;
            } else {
                xyout[0] = gd.scalingType_ScaleDownFactor;
            }
            tempvalue = lengthy;
            if (tempvalue <=10) {
                xyout[1] = 1;
            } else  if (tempvalue <=30) {
                xyout[1] = 2;
            } else {
                xyout[1] = gd.scalingType_ScaleDownFactor;
            }



            return true;
        }

        protected bool step3_DmallestPattern( char[] bbb, // char &bbb, 
            char[] b,// char &b,
            int[] lengthxy) {
            int i,j;
	        int[] xyout = new int[2];
	        // Rejects sizes that step1 marked as failed.
	        if (lengthxy[0] ==-1 || lengthxy[1] ==-1) return false;
            
	        int x = lengthxy[0];
            int y = lengthxy[1];
            step2_SmallestSegmentLength(bbb,x,y,xyout);
	        if (xyout[0] ==-1 || xyout[1] == -1) return false;

	        // With factor 1 on both axes the pattern is copied as it is and lengthxy keeps its
	        // values.
	        if (xyout[0] ==1 && xyout[1] == 1) {
		        for (i=0;i<gd.N;i++)
			        b[i] = bbb[i];
		        return true;
	        }

            for (i=0;i<gd.N;i++) {
                if (i < gd.bm_SymStart) {
                    b[i] = bbb[i];
                } else if (i > gd.bm_SymEnd) {
                    b[i] = bbb[i];
                } else {
                    b[i] = '0';
                }
            }

	        // Integer division drops leftover rows and columns: a length of 25 with factor 2 gives
	        // 12.
	        int newLength1 = x/xyout[0];
	        int newLength2 = y/xyout[1];

	        // The threshold is half the block area, at least 1: a 2 by 2 block gives 2 and a 1 by
	        // 2 block gives 1.
	        int threhold = (xyout[0]*xyout[1])/2;
	        if (threhold <1) threhold = 1;
	        i=0;
            int md1, md2, md3, md4, t11, t12, t21, t22;
            for (i = 0; i < newLength1; i++)
            {
                for (j = 0; j < newLength2; j++)
                {
                    md1 = 0;
                    md2 = 0;
                    // Per block, md1 counts active cells and md2 sums their digit values.
                    for (t11 = 0; t11 < xyout[0]; t11++)
                    {
                        for (t12 = 0; t12 < xyout[1]; t12++)
                        {
                            t21 = (int)(xyout[0] * i + t11);
                            t22 = (int)(xyout[1] * j + t12);
                            t21 = xytop(t21, t22);
                            if (bbb[t21] >= '1')
                            {
                                md1++;
                                md2 += (bbb[t21] - '0');
                            }
                        }
                    }
                    md3 = xytop(i, j);
                    // A block is kept only when strictly more cells than the threshold are active,
                    // so a 2 by 2 block needs 3.
                    if (md1 > threhold)
                    {
                        if (md3 >= gd.bm_SymStart && md3 <= gd.bm_SymEnd)
                        {
                            b[md3] = '1';
                            // The stored value is the integer mean over the whole block, not just
                            // its active cells; '3','3','3','0' gives 9/4 = 2 and so '2'. A mean
                            // of 1 or less leaves '1'.
                            if (md2 / (xyout[0] * xyout[1]) > 1)
                            {
                                b[md3] = (char)('0' + md2 / (xyout[0] * xyout[1]));
                            }
                        }
                    }
                    else
                    {
                        b[md3] = '0';
                    }


                }
            }
            md4 = 0;
            for (i = gd.bm_SymStart; i < gd.bm_SymEnd; i++)
                if (b[i] >= '1') md4++;

            if (md4 > 0) {
                x = newLength1;
                y = newLength2;
                lengthxy[0] = x;
                lengthxy[1] = y;
                return true;
            }

            // in case condition fails
            // we have to modify these algorithms further
            if (md4 == 0) {
                // Second pass when nothing survived: a threshold of 2 or more is halved, so 2
                // becomes 1.
                if (threhold >= 2) threhold /= 2;
                i = 0;
                for (; i < newLength1; i++)
                {
                    for (j = 0; j < newLength2; j++)
                    {
                        md1 = 0;
                        md2 = 0;
                        for (t11 = 0; t11 < xyout[0]; t11++)
                        {
                            for (t12 = 0; t12 < xyout[1]; t12++)
                            {
                                t21 = (int)(xyout[0] * i + t11);
                                t22 = (int)(xyout[1] * j + t12);
                                t21 = xytop(t21, t22);
                                if (bbb[t21] >= '1')
                                {
                                    md1++;
                                    md2 += (bbb[t21] - '0');
                                }
                            }
                        }
                        md3 = xytop(i, j);
                        if (md1 > threhold)
                        {
                            if (md3 >= gd.bm_SymStart && md3 <= gd.bm_SymEnd)
                            {
                                b[md3] = '1';
                                if (md2 / (xyout[0] * xyout[1]) > 1)
                                {
                                    b[md3] = (char)('0' + md2 / (xyout[0] * xyout[1]));
                                }
                            }
                        }
                        else
                        {
                            b[md3] = '0';
                        }


                    }
                }
            }
            i = gd.bm_SymStart;
            for (; i < gd.bm_SymEnd; i++)
                if (b[i] >= '1') md4++;

            if (md4 > 0) {
                x = newLength1;
                y = newLength2;
                lengthxy[0] = x;
                lengthxy[1] = y;
                return true;
            }

            //we will force we have at least one
            //if nothing cross threshold 
            if (md4 == 0) {
                // Last pass with threshold 0, so any block holding at least one active cell is
                // kept.
                threhold = 0;
                i = 0;
                for (; i < newLength1; i++)
                {
                    for (j = 0; j < newLength2; j++)
                    {
                        md1 = 0;
                        md2 = 0;
                        for (t11 = 0; t11 < xyout[0]; t11++)
                        {
                            for (t12 = 0; t12 < xyout[1]; t12++)
                            {
                                t21 = (int)(xyout[0] * i + t11);
                                t22 = (int)(xyout[1] * j + t12);
                                t21 = xytop(t21, t22);
                                if (bbb[t21] >= '1')
                                {
                                    md1++;
                                    md2 += (bbb[t21] - '0');
                                }
                            }
                        }
                        md3 = xytop(i, j);
                        if (md1 > threhold)
                        {
                            if (md3 >= gd.bm_SymStart && md3 <= gd.bm_SymEnd)
                            {
                                b[md3] = '1';
                                if (md2 / (xyout[0] * xyout[1]) > 1)
                                {
                                    b[md3] = (char)('0' + md2 / (xyout[0] * xyout[1]));
                                }
                            }
                        }
                        else
                        {
                            b[md3] = '0';
                        }

                    }
                }
            }

            // Reached after the last pass; the new lengths are stored and true is returned even if
            // no cell became active.
            x = newLength1;
            y = newLength2;
            lengthxy[0] = x;
            lengthxy[1] = y;
            return true;
        }

        /*! @param b char array first
         * @param c char array result
         */
        protected int step4_Scalingxy_1pattern( char[] b, // char &b, 
           char[] c, // char &c,
           int minSegLengthx, 
           int minSegLengthy, 
           int SegLengthx, 
           int SegLengthy, 
           int xstart, 
           int ystart) {
            double mulx=1.0,muly =1.0;
            // Fails on sizes that earlier steps marked as failed.
            if (minSegLengthx == -1 || minSegLengthy == -1) return -1;
            // mulx and muly are target size over source size; a ratio below 1 is refused, so this
            // step only enlarges.
            mulx = (double) SegLengthx/(double) minSegLengthx;
	        if (mulx < 1) return -1;
            muly = (double) SegLengthy/(double) minSegLengthy;
	        if (muly < 1) return -1;

	        int i;
	        // Keeps cells outside the grid span and clears the span before drawing.
	        for (i=0;i<gd.N;i++) {
		        if (i <gd.bm_SymStart) {
			        c[i] = b[i];
		        } else if (i>gd.bm_SymEnd) {
			        c[i] = b[i];
		        } else {
			        c[i] = '0';
		        }
	        }
	        int k,l,x0,y0,t1,t2,m1,m2;
	        x0 = minSegLengthx;
	        y0 = minSegLengthy;
	        int step1=1;

	        for (k=0;k<x0;k=k+step1) {
		        for (l=0;l<y0;l=l+step1) {
			        m1 = xytop(k,l);
			        if (b[m1] >= '1') {
			            // Each source column k fills target columns floor(k*mulx) through
			            // floor((k+0.99)*mulx); with mulx 2.5, k=0 covers 0 to 2 and k=1 covers 2
			            // to 4, so a shared column takes the later cell's value.
			            for (t1=(int)(k*mulx);t1<=(int)((k+0.99)*mulx);t1++) {
			                for (t2=(int)(l*muly);t2<=(int)((l+0.99)*muly);t2++) {
				                // The enlarged box is shifted by xstart and ystart, and writes are
				                // kept only when they land inside the grid span.
				                m2 = xytop(xstart+t1,ystart+t2);
				                if (m2 >= gd.bm_SymStart && m2 <= gd.bm_SymEnd){
					                c[m2] =b[m1];
				                }
			                }
			            }
			        }
		        }
	        }
	        // 0 signals success; -1 is returned only for the rejected sizes above.
	        return 0;
        }



    }

}
