/*
 * Generates scaled variants of a one-dimensional pattern held as a char array, where '0' is an
 * inactive cell and any char from '1' up is an active one whose digit is its weight.
 * bm_SymxScaling1D drives the main path: after translation1D it shifts the pattern to the start of
 * the region gd.bm_SymStart..gd.bm_SymEnd, halves it into a smaller pattern, then stretches that
 * pattern to many widths and offsets. Each variant goes to a recorder that appends a sparse
 * pattern's cell count, extent and active indices to gd.bm_order, gd.bm_aux and gd.bm_index. Cells
 * outside the region are carried through each step unchanged. The D1 methods form a second chain
 * (trim, shortest run, reduce, stretch) that records through printarray.
 */
namespace Peldador.PolyApplet80 {
	class SymmetryScaling1D : SymLow {



        PolyAppletVariationEngine80 a;
        /// <summary>
        /// Stores a1 so bm_SymxScaling1D can call translation1D on it; two of its members go to the
        /// base constructor.
        /// </summary>
        internal  SymmetryScaling1D(PolyAppletVariationEngine80 a1) : base(a1.h70,a1.gd) {
            a = a1;
	    }
        /// <summary>
        /// Resets the first gd.N cells, outer cells included, so the next writer must rebuild the
        /// outer cells before the array is used again.
        /// </summary>
        private void initc(char[] c) { // char &c[MaxNeuron]
            for (int i=0;i<gd.N;i++)
		    c[i] = '0';
	    }
        /// <summary>
        /// Trims leading and trailing '0' cells of the first gd.bm_SymxDim cells, shifts the rest
        /// to index 0, pads with '0' and returns the trimmed length, or -1 for a zero width or no
        /// active cell. The array changes in place. Example: 00110100 (width 8) becomes 11010000
        /// and returns 4.
        /// </summary>
        private int D1preprocessing(char[] bbb) // char &bbb[MaxNeuron]
        {
            int length=gd.bm_SymxDim;
            int i;
            int sum = 0;
            if (length == 0) return -1;
	
	        for (i=0;i<length;i++) if (bbb[i]>='1') sum++;
	        if (sum == 0) return -1;
	    
            // Both scans stop at the first cell that is not '0'; the sum check above guarantees
            // one exists, so neither scan leaves the array.
            int tindex = length;
            int c = bbb[tindex-1];
            while (c == '0') {
                tindex--;
                c = bbb[tindex-1];
            }

            int tindex2 = 0;
            c = bbb[tindex2];
            while (c == '0') {
                tindex2++;
                c = bbb[tindex2];
            }
            tindex -= tindex2;
            c = 0;
            // Copying upward works because each source index c + tindex2 is at or above its
            // destination.
            for (; c < tindex; c++)
                bbb[c] = bbb[c + tindex2];
            for (c = tindex; c < length; c++)
                bbb[c] = '0';
            return tindex;
        }
        /// <summary>
        /// Returns the shortest run of equal cells (zeros or actives) in the trimmed pattern, the
        /// full length when every cell is active, or -1 when none is. bbb is trimmed in place as a
        /// side effect of the preprocessing call.
        /// </summary>
        private int D1smallestSegmentLength(char[] bbb) // char &bbb
        {
            int j;
            int sum = 0;
            int length = D1preprocessing(bbb);
            if (length == 0) return -1;
            for (j = 0; j < length; j++)
                if (bbb[j] >= '1') sum++;
            if (sum == 0) return -1;
            if (sum == length) return length;

            // State 0 reads the first cell, state 1 counts a zero run, state 2 counts an active
            // run, state 3 returns; a run is compared with the minimum when the next cell differs
            // or the end is reached. Example: 1101 has runs 2, 1, 1 and returns 1.
            int state = 0, countzero = 0, countcrowd = 0;
            char c = bbb[0];
            int outlengthm = length;
            int index = -1;

            while (true) {
                switch (state) {
                    case 0:
                        index++;
                        if (index < length)
                            c = bbb[index];
                        if (c == '0' && index < length) {
                            state = 1;
                        } else if (c >= '1' && index < length) {
                            state = 2;
                        } else if (index == length) {
                            state = 3;
                        } else {
                            setText("\nScaling error: smallestSegment, state 0 \n ");
                        }
                        break;
                    case 1:
                        countzero++;
                        index++;
                        if (index < length)
                            c = bbb[index];
                        if (c == '0' && index < length) {
                            state = 1;
                        } else if (c >= '1' && index < length) {
                            if (outlengthm > countzero) outlengthm = countzero;
                            countzero = 0;
                            state = 2;
                        } else if (index == length) {
                            if (outlengthm > countzero) outlengthm = countzero;
                            countzero = 0;
                            state = 3;
                        } else {
                            setText("Scaling error: smallestSegemnt, state 1 \n ");
                        }
                        break;
                    case 2:
                        countcrowd++;
                        index++;
                        if (index < length)
                            c = bbb[index];
                        if (c >= '1' && index < length) {
                            state = 2;
                        } else if (c == '0' && index < length) {
                            if (outlengthm > countcrowd) outlengthm = countcrowd;
                            countcrowd = 0;
                            state = 1;
                        } else if (index == length) {
                            if (outlengthm > countcrowd) outlengthm = countcrowd;
                            countcrowd = 0;
                            state = 3;
                        } else {
                            setText("scaling error: smallestSegemnt, state 2 \n ");
                        }
                        break;
                    case 3:
                        return outlengthm;
                    default:
                        setText("scaling error: smallestSegment, state default \n ");
                        break;
                }
            }
        }
        /// <summary>
        /// Builds in b a reduced copy of bbb and returns its trimmed length. A shortest run of 1
        /// copies the pattern unchanged and returns 1 if it is fully active; a longer shortest run
        /// merges cells in pairs.
        /// </summary>
        private int D1smallestPattern(char[] bbb, char[] b) { // char &bbb, char &b
            int length=gd.bm_SymxDim;
            int i,j,m,l, seglength;
            int outlength = 0;
            seglength = D1smallestSegmentLength(bbb);
            if (seglength == -1) return -1;
            if (seglength == 1) {
                for (j=0;j<length;j++) b[j] = bbb[j];
                outlength = length;
                l = b[outlength-1];
                while (l == '0') {
                    outlength--;
                    l = b[outlength-1];
                }

                i =0;
                l = b[i];
                while (l == '0') {
                    i++;
                    l = b[i];
                }
                outlength -= i;
                for (j=0;j<outlength;j++)
                    b[j] = b[j+i];
                m = 0;
                for (j=0;j<outlength;j++) if (b[j]>='1') m++;
                if (m == outlength) return 1;
                return outlength;
            }


            if (seglength > 1) {
                // Longer runs are still merged only in pairs, so one call reduces the width at
                // most 2 to 1.
                if (seglength > 2) seglength = 2;


                // Output cell j covers bbb[2j] and bbb[2j+1] and becomes '1' only when both are
                // active (m > 1). Example: 11 01 11 gives 101.
                outlength = length/seglength;
                outlength = length/seglength;
                for (j=0;j<outlength;j++) {
                    int x = seglength/2;
                    m = 0;
                    for (l=0;l<seglength;l++) {
                        if (bbb[j*seglength+l] >= '1')
                            m++;
                    }
                    if (m > x)
                        b[j] = '1';
                    else b[j] = '0';
                }
            }

            int maxorigin=0;
            for (j=0;j<outlength;j++)
                if (b[j]>='1') 
                    maxorigin++;

            // If the strict merge left nothing active, it is redone so that one active cell in a
            // pair suffices; 01 10 then gives 11.
            if (maxorigin ==0) {
                outlength = length/seglength;
                for (j=0;j<outlength;j++) {
                    int x =1;
                    m =0;
                    for (l=0;l<seglength;l++) {
                        if (bbb[j*seglength+l] >= '1')
                            m++;
                    }
                    if (m >= x) {
                        b[j] = '1';
                    } else {
                        b[j] = '0';
                    }
                }
            } else {
                outlength = length;
            }

            maxorigin =0;
            for (j=0;j<outlength;j++)
                if (b[j] >= '1') maxorigin++;


            // Trims trailing and leading '0' cells and shifts to index 0 as in D1preprocessing;
            // the merges above leave at least one active cell, so the scans stop.
            l = b[outlength-1];
            while (l == '0') {
                outlength--;
                l = b[outlength-1];
            }

            i =0;
            l = b[i];
            while (l == '0') {
                i++;
                l = b[i];
            }
            outlength -= i;
            for (j=0;j<outlength;j++)
                b[j] = b[j+i];

            return outlength;
        }
        /// <summary>
        /// Stretches the first minSegLength cells of b by SegLength/minSegLength into c from offset
        /// start. An active run at xstart of length n becomes floor(n*scale) '1' cells from
        /// floor(xstart*scale); weights are not kept. Example: 1101 with lengths 4 and 8 gives
        /// 11110011. Returns 0, writing nothing when minSegLength is -1.
        /// </summary>
        private int D1Scalingx1(char[] b,char[] c,int minSegLength,int SegLength,int start)    {
            double scaling = 1.0;
            if (minSegLength == -1) return 0;
            scaling = (double) SegLength/(double) minSegLength;
            int state = 0, index=-1;
            int k;
            int countcrowd=0,outlength=0;
            char c0 = b[0];
            int xstart=0;
            int xend=0;
	
	        while(true) {
		        switch(state) {
		        case 0:
			        index++;
			        if (index < minSegLength)
				        c0 = b[index];
			        if (c0 == '0' && index < minSegLength){
				        state = 0;
			        } else if (c0 >= '1' && index < minSegLength) {
				        state = 1;
				        xstart = index;
			        } else if (index == minSegLength) {
				        state = 2;
			        } else {
				        setText("Scaling error: scalingx1, state 0 \n ");
			        }
			        break;
		        case 1:
			        index++;
			        if (index < minSegLength)
				        c0 = b[index];
			        // countcrowd rises once per step inside a run, so when the run ends it equals
			        // the run's length.
			        countcrowd++;
			        if (c0 >= '1' && index < minSegLength) {
				        state = 1;
			        } else  if (c0 == '0' && index < minSegLength) {
				        state = 0;
				        xend = (int)(xstart*scaling);
				        outlength = (int)(countcrowd*scaling);
				        countcrowd = 0;
				        for (k=xend;k<xend+outlength;k++) {
					        c[k+start] = '1';
				        }
			        } else if (index == minSegLength) {
				        state = 2;
				        xend = (int)(xstart*scaling);
				        outlength = (int)(countcrowd*scaling);
				        countcrowd = 0;
				        for (k=xend;k<xend+outlength;k++) {
					        c[k+start] = '1';
				        }
			        } else {
				        setText("Scaling error: scalingx1, state 1 \n ");
			        }
			        break;
		        case 2:
			        return 0;
		        default:
			        setText("Scaling error: scalingx1, state default \n ");
			        break;
		        }
	        }
        }
        /// <summary>
        /// For each target width i from seglength below NN in steps of step, and each start offset
        /// up to NN - i in steps of K, produces one stretched copy, moves it into the region,
        /// restores outer cells from position and records it. K = 1 + NN/30, so NN = 60 tries every
        /// third offset.
        /// </summary>
        private int D1Scalingx(char[] b, char[] c, char[] position, int seglength,int NN,int step) {
            int length=gd.bm_SymxDim;
            if (seglength == -1) return -1;

            int i;
            int start;
            int K= 1+NN/30;
            for (i=seglength;i<NN;i+=step)
            {
	            for (start=0;start <NN-i+1;start += K) {
		            D1Scalingx1(b,c,seglength,i,start);
		            // The move to bm_SymStart runs from the top down so no cell is overwritten
		            // before it is moved.
		            int t = length-1;
		            for (;t>=0;t--)
			            c[t+gd.bm_SymStart] = c[t];
		            t = 0;
		            for (;t<gd.bm_SymStart;t++)
			            c[t] = position[t];
		            t = gd.bm_SymStart+gd.bm_SymxDim;
		            for (;t<gd.N;t++)
			            c[t] = position[t];

		            // c is recorded and then cleared, because D1Scalingx1 only sets cells and
		            // never clears them.
		            printarray(c);
		            initc(c);
	            }
            }
	        return 0;
        }
        /// <summary>
        /// Records the translated position first, then each scaled variant, and returns true in
        /// every case. When no region cell is active the lengths stay -1, D2smallestPatterna leaves
        /// them so, and D2Scalingxya stops at once.
        /// </summary>
        public bool bm_SymxScaling1D(int sum, char[] position) {
            a.translation1D(sum, position);
	
            int symyDim = gd.bm_SymyDim; // the 1D work below needs a y-dimension of 1; the user's comes back at the end
            gd.bm_SymyDim = 1;
            int lengthx=0, lengthy=0;

            int i;
            int MMax = 65000;
	        char[] b = new char[MMax];
	        char[] temp = new char[MMax];

	        // gd.N must not exceed 65000, the size of both arrays, or these loops index past them.
	        for (i=0;i<gd.N;i++) {
		        b[i] = '0';
		        temp[i] = b[i]; //to improve performances
	        }

            D2printarray1(position);


            //step1: pre-processing data, it reduct unnecessery data
            int[] smallSegLengthxy = new int[3];
            this.D2preprocessinga(position,temp, smallSegLengthxy);
            lengthx = smallSegLengthxy[0]; lengthy = smallSegLengthxy[1];


            //step2: find smallestSegment
            int xout, yout;
            int[] output = new int[3];
            this.D2smallestSegmentLength(temp,lengthx,lengthy,output);
            xout = output[0];  yout = output[1];
        	
            // The extent from step 1 goes to the reduction, which replaces it with the halved
            // width when the result has active cells.
            smallSegLengthxy[0] = lengthx; smallSegLengthxy[1] = lengthy;
            this.D2smallestPatterna(temp, b,smallSegLengthxy);
            lengthx = smallSegLengthxy[0]; lengthy = smallSegLengthxy[1];


            //step3: create initial scale
            for (i=0;i<gd.N;i++) temp[i] = '0';
	        // Stretches the reduced pattern in b to many widths and offsets, using the
	        // just-cleared temp as the output buffer for each variant.
	        this.D2Scalingxya(b, temp, lengthx, lengthy);
            gd.bm_SymyDim = symyDim;
            return true;
        }



        /// <summary>
        /// Copies position into temp with the outer cells unchanged and the region shifted left so
        /// the cell at offset xsmin lands on gd.bm_SymStart. Sets the extent to (xsmax - xsmin + 1,
        /// 1) and returns 1, or leaves (-1, -1) and returns -1 for a zero width or empty region.
        /// Example: xsmin 3 and xsmax 7 give width 5.
        /// </summary>
        private int D2preprocessinga(char[] position, // char &position
            char[] temp, // char &temp
            int[] smallSegLengthxy) {
            int i;
            int sum = 0;
            smallSegLengthxy[0] = -1;smallSegLengthxy[1] = -1;
	        if (gd.bm_SymxDim == 0) return -1;

	        for (i=gd.bm_SymStart;i<=gd.bm_SymEnd;i++) 
                if (position[i] >='1') sum++;
	        if (sum == 0) return -1;
	
	        int xsmin, xsmax,xlength;
	        xsmin = xmin1D(position);
	        xsmax = xmax1D(position);
	        xlength = xsmax-xsmin+1;
	        smallSegLengthxy[0] = xlength;smallSegLengthxy[1] = 1;
	
	        for (i=0;i<gd.N;i++)
		        temp[i] = '0';
        	
	        for (i=0;i<gd.N;i++) {
		        if (i<gd.bm_SymStart) {
			        temp[i] = position[i];
		        } else if (i>gd.bm_SymEnd) {
			        temp[i] = position[i];
		        } else if (i>=gd.bm_SymStart+xsmin) {
			        temp[i-xsmin] = position[i];
		        }
	        }
	        return 1;
        }

        /// <summary>
        /// Picks a segment size per axis, 1 for a length up to 10 and 2 otherwise, so lengths 12
        /// and 1 give (2, 1). Returns -1 with both set to -1 when gd.N is 0 or no cell from
        /// gd.bm_SymStart to just below gd.bm_SymEnd is active.
        /// </summary>
        private int D2smallestSegmentLength(char[] bbb, int lengthx, int lengthy, int[] xyout) {
            int j;
	        int sum=0;
	        int tempvalue = 0;
            xyout[0]=xyout[1] = -1;
            if (gd.N == 0) return -1;

            for (j=gd.bm_SymStart;j<gd.bm_SymEnd;j++) 
                if (bbb[j] >='1') sum++;
            if (sum == 0) return -1;

	        tempvalue = lengthx;
	        if (tempvalue <=10) {
		        xyout[0] = 1;
	        } else {
		        xyout[0] = 2;
	        }
	        tempvalue = lengthy;
	        if (tempvalue <=10) {
		        xyout[1] = 1;
	        } else {
		        xyout[1] = 2;
	        }

            return 1;
        }


        /// <summary>
        /// Halves the pattern along x into b: output cell i takes source cells 2i and 2i+1 of row 0
        /// and is active when either is. Outer cells are copied and the region cleared first.
        /// </summary>
        private int D2smallestPatterna(char[] bbb, // char &bbb 
            char[] b, // char &b
            int[] lengthxy) {
            int i,j,rowj, m3, m4;
	        int lengthx = lengthxy[0];
	        for (i=0;i<gd.N;i++) {
                if (i < gd.bm_SymStart) {
                    b[i] = bbb[i];
                } else if (i > gd.bm_SymEnd) {
                    b[i] = bbb[i];
                } else {
                    b[i] = '0';
                }
            }

	        // Integer division drops an odd last cell: width 5 gives 2 output cells and source
	        // cell 4 is not read.
	        int newLength1 = lengthx/2;
	        int threhold = 1;
	        if (threhold <1) threhold = 1;
	        i=0;
	        j=0;
	        int t11,t12,x,y;
	        for (i=0;i< newLength1;i++) {
		        // from x to x direciton
		        m4 = 0;
		        rowj = 0;
		        for (t11=0;t11<2;t11++) {
			        x = 2*i+t11;
			        y = 0;
			        t12 = xytop(x,y);
			        if (bbb[t12] >='1') {
				        rowj++;
				        // m4 sums the digit weights, and the output keeps half of it when that
				        // exceeds 1: weights 3 and 2 give '2', while 1 and 1 give '1'.
				        m4 += (bbb[t12] -'0');
			        }
		        }
		        m3 = xytop(i,j);
		        if (rowj >= threhold) {
			        if (m3 >=gd.bm_SymStart && m3<=gd.bm_SymEnd) {
				        b[m3] = '1';
				        if (m4/2 >1) {
					        b[m3] = (char)('0'+m4/2);
				        }
				
			        }
		        } else {
			        b[m3] = '0';
		        }
	        }
	        // The extent becomes (newLength1, 1) only when a region cell is active; otherwise it
	        // is left as passed in and 0 is returned.
	        j = 0;
	        for (i=gd.bm_SymStart;i<gd.bm_SymEnd;i++)
		        if (b[i] >='1') j++;
	        if (j >0) {
		        lengthx = newLength1;
                lengthxy[0] = lengthx;
                lengthxy[1] = 1;
                return 1;
	        }
	        return 0;
        }
        /// <summary>
        /// Draws b's pattern of size minSegLengthx by minSegLengthy into c, enlarged to SegLengthx
        /// by SegLengthy at (xstart, ystart). Returns -1 for a -1 size or a factor below 1, so
        /// patterns are never shrunk; otherwise 0.
        /// </summary>
        private int D2Scalingxy1(char[] b, // char &b
            char[] c, // char &c
            int minSegLengthx, 
            int minSegLengthy, 
            int SegLengthx, 
            int SegLengthy, 
            int xstart, 
            int ystart) {
            double mulx=1.0,muly =1.0;
            if (minSegLengthx == -1 || minSegLengthy == -1) return -1;
            mulx = (double) SegLengthx/(double) minSegLengthx;
	        if (mulx < 1) return -1;
            muly = (double) SegLengthy/(double) minSegLengthy;
	        if (muly < 1) return -1;

	        int i;
	        // c gets b's outer cells and a cleared region, so each call rebuilds c in full.
	        for (i=0;i<gd.N;i++) {
		        if (i <gd.bm_SymStart) {
			        c[i] = b[i];
		        } else if (i>gd.bm_SymEnd) {
			        c[i] = b[i];
		        } else {
			        c[i] = '0';
		        }
	        }
	        int k,l;
	        int x0 = minSegLengthx;
	        int y0 = minSegLengthy;
	        int t1,t2,m1,m2;
	        int step1=1;
            // gd.scalingType sets the stride through source cells: 0 reads every cell, 1 every
            // second, any other value every third; skipped cells are not drawn.
            if (gd.scalingType == 0) {
                step1 = 1;
            } else if (gd.scalingType == 1) {
                step1 = 2;
            } else {
                step1 = 3;
            }
	        for (k=0;k<x0;k=k+step1) {
		        for (l=0;l<y0;l=l+step1) {
			        m1 = xytop(k,l);
			        if (b[m1] >= '1') {
			            // Source cell k covers targets floor(k*mulx) to floor((k+0.99)*mulx); the
			            // 0.99 keeps an integer factor from reaching the next block. Example: mulx
			            // 2 gives 0..1 and 2..3 for k 0 and 1; mulx 2.5 gives 0..2 and 2..4,
			            // sharing cell 2.
			            for (t1=(int)(k*mulx);t1<=(int)((k+0.99)*mulx);t1++) {
			                for (t2=(int)(l*muly);t2<=(int)((l+0.99)*muly);t2++) {
				                m2 = xytop(xstart+t1,ystart+t2);
				                if (m2 >= gd.bm_SymStart && m2 <= gd.bm_SymEnd){
					                // The source char is copied with its weight; targets outside
					                // the region are skipped.
					                c[m2] =b[m1];
				                }
			                }
			            }
			        }
		        }
	        }
	        return 0;
        }
        /// <summary>
        /// Draws the reduced pattern at widths from 1.5 times seglengthx up to the region width, at
        /// x offsets in steps of 2 with y offset 0, recording each result. The height stays
        /// seglengthy, so y is not stretched. Returns -1 when seglengthx is -1.
        /// </summary>
        private int D2Scalingxya( 
            char[] b, // char &b
            char[] c, // char &c
            int seglengthx, 
            int seglengthy) 
            {
            if (seglengthx == -1 || seglengthx ==-1 ) {
		        return -1;
            }
        	int i,j,l;
	        int p;
	        // The width step is a tenth of the region width, at least 1: a 40-wide region with
	        // seglengthx 4 tries widths 6, 10, ..., 38.
	        int step = gd.bm_SymxDim/10;
	        if (step < 1) step = 1;
	        int j0 = 2;
	    
            for (i = (int)(seglengthx * 1.5); i < gd.bm_SymxDim; i = i + step) {
                j = seglengthy;
                for (l = 0, p = 0; l < gd.bm_SymxDim - i + 1; l = l + j0) {
                    D2Scalingxy1(b, c, seglengthx, seglengthy, i, j, l, p);

                    D2printarray1(c);
                    // c can be cleared here because D2Scalingxy1 recopies the outer cells on its
                    // next call.
                    initc(c);
                }
            }

	        return 0;
        }

        /// <summary>
        /// Records a pattern only when fewer than half the region's cells are active: its count
        /// goes to gd.bm_order, five values ending in 0 to gd.bm_aux, and each active index with
        /// its weight to gd.bm_index.
        /// </summary>
        private void D2printarray( // char &a
            char[] a) {
            int i;
	        int countnonzero = 0;
	
	        for (i=0;i<gd.N;i++) {
		        if (a[i] >= '1') countnonzero++;
	        }

	        if (countnonzero < gd.bm_SymxDim *gd.bm_SymyDim /2) {
		        gd.bm_order.InsertAfter(countnonzero);
		        int tempxmin = xmin2D(a), tempxmax =xmax2D(a);
		        gd.bm_aux.InsertAfter(tempxmin);gd.bm_aux.InsertAfter(tempxmax - tempxmin +1);
		
		        int tempymin = xmin2D(a), tempymax = ymax2D(a);
		        gd.bm_aux.InsertAfter(tempymin);gd.bm_aux.InsertAfter(tempymax - tempymin +1);gd.bm_aux.InsertAfter(0);
		        for (i=0;i<gd.N;i++) {
			        if (a[i] >='1') {
				        gd.bm_index.InsertAfter(i);
				        gd.bm_index.InsertAfter(a[i]-'0');
			        }
		        }
	        } 
        }
        /// <summary>
        /// One-dimensional form of D2printarray: gd.bm_aux gets the x minimum, 0, the x extent, 0,
        /// 0. With gd.bm_SymyDim set to 1 by bm_SymxScaling1D, a 40-wide region records only
        /// patterns with at most 19 active cells.
        /// </summary>
        private void D2printarray1( // char &a
            char[] a) {
            int i;
	        int countnonzero = 0;
	
	        for (i=0;i<gd.N;i++) {
		        if (a[i] >= '1') countnonzero++;
	        }

	        if (countnonzero < gd.bm_SymxDim *gd.bm_SymyDim /2) {
		        gd.bm_order.InsertAfter(countnonzero);
		        int tempxmin = xmin1D(a), tempxmax =xmax1D(a);

		        int xlength = tempxmax - tempxmin +1;

		        gd.bm_aux.InsertAfter(tempxmin);gd.bm_aux.InsertAfter(0);gd.bm_aux.InsertAfter(xlength);gd.bm_aux.InsertAfter(0);gd.bm_aux.InsertAfter(0);
		        for (i=0;i<gd.N;i++) {
			        if (a[i] >='1') {
				        gd.bm_index.InsertAfter(i);
				        gd.bm_index.InsertAfter(a[i]-'0');
			        }
		        }
	        } 

        }
        /// <summary>
        /// Records the count and the active indices only, without weights or gd.bm_aux entries,
        /// under a limit of half the region width.
        /// </summary>
        private void printarray( // char *a
            char[] a) {
            int i;
            long countnonzero = 0;
            for (i = 0; i < gd.N; i++)
                if (a[i] >= '1') countnonzero++;

            if (countnonzero < (long)gd.bm_SymxDim / 2) {
                gd.bm_order.InsertAfter((int)countnonzero);
                for (i = 0; i < gd.N; i++)
                    if (a[i] >= '1') {

                        gd.bm_index.InsertAfter(i);
                    }
            }
        }

    }

}
