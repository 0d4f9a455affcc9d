using System;

namespace Peldador.PolyApplet80 {

	class SymmetryScaling2DOld : SymmetryScaling2DLowOld {
        /*!
         * @param lengthx patterns x direction size length 
         * @param lengthy pattern y direction size length
         * @param xout the smallestSegmentLength of the common pattern along x
         * @param yout the smallestSegmentLength of the common pattern along y
         * @param segx pattern x direction size length with small segment
         * @param segy pattern y direction size length with small segment 
         * @param b store the common pattern
         * @param char[] temp store the translation pattern, original could be overwrittened 
         *                   and will not be available any more 
         */
        private int lengthx;
        private int lengthy;
        private int xout;
        private int yout;
        private int segx;
        private int segy;
        private char[] b;
        private char[] temp;




        private int neuron_L = 65000;
        /************************************************/



        internal SymmetryScaling2DOld(PolyAppletVariationEngine80 pa) : base(pa) {
	    }
        private bool init() {
            b = new char[neuron_L];
            temp = new char[neuron_L];

            for (int i=0;i<gd.N;i++) {
                b[i] = '0';
                temp[i] = b[i]; /*!to improve performance */
            }
            return true;
        }


        /** \brief implemented algorithm of scaling 

        @param const* b first argument char array, the array to be scaled
        @param char* c the second argument, which will allocate character array with same size of first variable, and the array identify the scaling result
        @param seglengthx Object of int, length of first argument along x direction
        @param seglengthy Object of int, length of first argument along y direction 
        */
        private int step4_Scalingxy(char[] b, char[] c, int seglengthx, int seglengthy,int scaleIncrement, int translationIncreament) {
            int i,j,l;
            int p;
            int s,t;
            l = 0;
            p=0;

            if (seglengthx == -1 || seglengthx ==-1 ) {
		        return -1;
            }
	        t = scaleIncrement;
	        s = scaleIncrement;

	        i = seglengthx;
	        j = seglengthy;
        	while (i<gd.bm_SymxDim || j<gd.bm_SymyDim) {
        		step4_Scalingxy_1pattern(b,c,seglengthx,seglengthy,i,j,l,p);
                translationTrain(c, translationIncreament);
                initc(c);
        		i += s;
        		j += t;
        	}
            return 0;
        }
        /** \brief fast method for D2 Scaling */
        public bool bm_SymxyScaling2D(int sum, char[] position) {
            int increment = 5;
            if (gd.scalingType == 3) {
                increment = 4;
            }
            return bm_SymxyScaling2D(sum, position, increment);
        }

        public bool bm_SymxyScaling2D(int sum, char[] position, int increment) {
	        init();

            a.Translation2D(sum, position); //change the position
	        int[] temp1 = new int[3];
            this.step1_Upperleft(position, temp, temp1);
            lengthx = temp1[0];
	        lengthy = temp1[1];


            char[] tempArray2 = new char[temp.Length];
	        int templengthx, templengthy;
            templengthx = lengthx; templengthy = lengthy;
	        for (int i=0;i<tempArray2.Length;i++)
                tempArray2[i] = temp[i];
	        


            int[] output = new int[3];
            this.step2_SmallestSegmentLength(temp, lengthx, lengthy, output);
            xout = output[0];
            yout = output[1];
        	
            temp1[0] = lengthx; temp1[1] = lengthy;
            this.step3_DmallestPattern(temp, b, temp1);
            lengthx = temp1[0]; lengthy = temp1[1];


            trainSingleArray(b);


            for (int i=0;i<gd.N;i++) temp[i] = '0';
	        this.step4_Scalingxy(b, temp, lengthx, lengthy,increment,3);


            for (int i=0;i<gd.N;i++) temp[i] = '0';
	        this.step4_Scalingxy(tempArray2, temp, templengthx, templengthy,1,1);
            return true;
        }

        private int D2Scalingxy_old(char[] b, char[] c, int seglengthx, int seglengthy)    {



            if (seglengthx == -1 || seglengthx ==-1 ) {
		        return -1;
            }
            int i,j,l;
            int p;
            int s,t;
            int stepx = 5; int stepy = 5;
            if (gd.scalingType == 3) {
                stepx = 4; stepy = 4;
            }
	        s=3; t=3;
	        i = seglengthx;
	        j = seglengthy;
        	while (i<gd.bm_SymxDim || j<gd.bm_SymyDim) {
	        	for (l=0;l<gd.bm_SymxDim-i+1;l+=t) {
	        		for (p=0;p<gd.bm_SymyDim-j+1;p+=s) {
	        			step4_Scalingxy_1pattern(b,c,seglengthx,seglengthy,i,j,l,p);
	        			trainSingleArray(c);
	        			initc(c);
	        		}
	        	}
        		i += stepx;
        		j += stepy;
        	}
            return 0;
        }
        private int D2Scalingxy_old(char[] b, char[] c, int seglengthx, int seglengthy,int increment)    {
            if (seglengthx == -1 || seglengthx ==-1 ) {
		        return -1;
            }
            int i,j,l;
            int p;
            int s,t;
            int stepx = increment; int stepy = increment;

	        s=increment; t=increment;
	        i = seglengthx;
	        j = seglengthy;
        	while (i<gd.bm_SymxDim || j<gd.bm_SymyDim) {
	        	for (l=0;l<gd.bm_SymxDim-i+1;l+=t) {
	        		for (p=0;p<gd.bm_SymyDim-j+1;p+=s) {
	        			step4_Scalingxy_1pattern(b,c,seglengthx,seglengthy,i,j,l,p);
	        			trainSingleArray(c);
	        			initc(c);
	        		}
	        	}
        		i += stepx;
        		j += stepy;
        	}
	        return 0;
        }



	

    }
}
