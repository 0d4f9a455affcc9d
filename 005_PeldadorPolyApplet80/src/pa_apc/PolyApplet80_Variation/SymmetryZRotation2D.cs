/*
 * Trains a 2D pattern at a series of z-axis rotations. bm_SymzRotate2D hands the original pattern
 * to Translation2D, centres it, and writes the centred copy back into position. It then rotates
 * that copy by each angle chosen from gd.rotationType and passes every rotated copy to
 * Translation2D with a matching increment. The temp buffer and the counter fields are shared
 * across these steps. gd.SetOfSymmetryIndex is 3 during training and 5 afterwards.
 */
using System;
using Peldador.TransApplet80.Helper80;
namespace Peldador.PolyApplet80 {
	class SymmetryZRotation2D :SymLow
	{
		PolyAppletVariationEngine80 a;
		/// <summary>
		/// Start, length and angle of the current centred pattern; they are written during centring
		/// and rotation, and this class never reads them.
		/// </summary>
		int xStarteldefen=0;
		int yStarteldefen=0;
		int xLengtheldefen=0;
		int yLengtheldefen=0;
		int zAngleeldefen=0;
		int sum1=0;
		int i=0;
		int j=0;
		int l=0;
		char[] temp;
		int[] angleList;
		/// <summary>
		/// Length of temp. gd.N must not exceed it, since the loops index temp up to gd.N.
		/// </summary>
		private int neuron_L=65000;
		int translationIncrement =1;
		internal SymmetryZRotation2D(PolyAppletVariationEngine80 a1):base(a1.h70,a1.gd)
		{
			a=a1;
		}
		/// <summary>
		/// Centres position into temp by shifting it half the difference of the opposite margins.
		/// With bm_SymxDim 10 and columns 1 to 4 occupied, margins 1 and 5 give xdiff 2, so the
		/// pattern moves to columns 3 to 6. Rows are shifted the same way. Only set cells are
		/// written, so temp must already be all '0'. It returns -1 on an empty grid or pattern.
		/// </summary>
		int D2rotatepreprocessing(char[] position, char[] temp)
		{
			int k;
			int sum=0;
			if (gd.bm_SymxDim*gd.bm_SymyDim==0)
			{
				return(-1);
			}
			for (k=gd.bm_SymStart;k<=gd.bm_SymEnd;k++)
			{
				if (position[k]>='1')
				{
					sum++;
				}
			}
			if (sum==0)
			{
				return(-1);
			}
			int xmin22=this.xmin2D(position);
			int xmax22=this.xmax2D(position);
			int xdimension=gd.bm_SymxDim;
			int leftdimension=xmin22;
			int rightdimension=xdimension-1-xmax22;
			int ymin22=this.ymin2D(position);
			int ymax22=this.ymax2D(position);
			int ydimension=gd.bm_SymyDim;
			int bottomdimension=ymin22;
			int topdimension=ydimension-1-ymax22;
			int xdiff=(rightdimension-leftdimension)/2;
			int ydiff=(topdimension-bottomdimension)/2;
			int xmin1eldefen=0;
			int ymin1eldefen=0;
			int xmax1eldefen=0;
			int ymax1eldefen=0;

			xmin1eldefen=xmin2D(position)+xdiff;
			ymin1eldefen=ymin2D(position)+ydiff;
			xmax1eldefen=xmax2D(position)+xdiff;
			ymax1eldefen=ymax2D(position)+ydiff;

			xStarteldefen=xmin1eldefen;
			yStarteldefen=ymin1eldefen;
			xLengtheldefen=xmax1eldefen-xmin1eldefen+1;
			yLengtheldefen=ymax1eldefen-ymin1eldefen+1;
			zAngleeldefen=0;

			for (k=0;k<gd.N;k++)
			{
				if (position[k]>='1')
				{
					if (k<gd.bm_SymStart)
					{
						temp[k]=position[k];
					}
					else if (k>gd.bm_SymEnd)
					{
						temp[k]=position[k];
					}
					else if (k>=gd.bm_SymStart+xmin22+(ymin22)*(gd.bm_SymxDim))
					{
						int x3;
						int y3;
						int b;

						x3=ptox(k);
						y3=ptoy(k);
						x3+=xdiff;
						y3+=ydiff;
						b=xytop(x3,y3);
						if (b>=gd.bm_SymStart && b<=gd.bm_SymEnd)
						{
							temp[b]=position[k];
						}
					}
				}
			}
			return(1);

		}
		/// <summary>
		/// Rotates each set cell of temp by theta radians about ((bm_SymxDim-2)/2,
		/// (bm_SymyDim-2)/2) into b. Because each source cell is mapped forward, two sources can
		/// land on one target and some targets stay '0'. Nothing in b is erased, so b must be
		/// cleared beforehand.
		/// </summary>
		int D2rotate(char[] temp, char[] b, double theta)
		{
			int k;
			int sum=0;
			if (gd.bm_SymxDim*gd.bm_SymyDim==0)
			{
				return(-1);
			}
			for (k=gd.bm_SymStart;k<=gd.bm_SymEnd;k++)
			{
				if (temp[k]>='1')
				{
					sum++;
				}
			}
			if (sum==0)
			{
				return(-1);
			}
			for (int i1=0;i1<gd.N;i1++)
			{
				if (temp[i1]>='1')
				{
					if (i1<gd.bm_SymStart)
					{
						b[i1]=temp[i1];
					}
					else if (i1>gd.bm_SymEnd)
					{
						b[i1]=temp[i1];
					}
					else
					{
						int x1=ptox(i1);
						int y1=ptoy(i1);
						int x2,y2;
						// The y axis is flipped to point up. yout holds the new x offset and xout
						// the new y offset. In a 10x10 grid at 90 degrees, cell (6,4) maps to
						// (4,1), and targets outside the region are dropped.
						double xtemp=x1-(gd.bm_SymxDim-2)/2.0;
						double ytemp=(gd.bm_SymyDim-2)/2.0-y1;
						double yout;
						double xout;
						yout=xtemp*Math.Cos(theta)-ytemp*Math.Sin(theta);
						xout=xtemp*Math.Sin(theta)+ytemp*Math.Cos(theta);
						x2=(int)(yout+(gd.bm_SymxDim-2)/2.0+0.5);
						y2=(int)((gd.bm_SymyDim-2)/2.0-xout-0.5);
						int c;
						c=xytop(x2,y2);
						if (c>=gd.bm_SymStart && c<=gd.bm_SymEnd)
						{
							b[c]=temp[i1];
						}
					}
				}
			}
			return(1);

		}
      /// <summary>
      /// Allocates a fresh temp and zeroes its first gd.N cells, so centring writes onto a clear
      /// buffer.
      /// </summary>
      bool init() {
			xStarteldefen=0;
			yStarteldefen=0;
			xLengtheldefen=0;
			yLengtheldefen=0;
			zAngleeldefen=0;
			temp=new char[neuron_L];
			for (i=0;i<gd.N;i++)
			{
				temp[i]='0';
			}
			gd.SetOfSymmetryIndex=3;
			return(true);
      }
		/// <summary>
		/// Puts the centred copy from temp into position, then clears temp for the rotation passes.
		/// </summary>
		bool initArrays(char[] position) {
			for (j=0;j<gd.N;j++)
			{
				position[j]='0';
			}
			for (j=0;j<gd.N;j++)
			{
				position[j]=temp[j];
			}
			for (j=0;j<gd.N;j++)
			{
				temp[j]='0';
			}
			return(true);
      }
		/// <summary>
		/// Angles are in degrees. Type 0 and unknown types use 0 to 350 in 10-degree steps with
		/// increment 6, and types 3, 4 and 5 use the same list with increments 3, 2 and 1. Type 1
		/// covers -5 to 5 degrees (written as 355 to 359) and type 2 covers -10 to 10, both with
		/// increment 6. Every list includes 0.
		/// </summary>
		bool getAngles() {
			if (gd.rotationType==0)
			{
				int[] list = new int[] {
				0 ,  10 , 20 ,30 ,40 , 50  , 60 , 70  , 80 , 90 , 100 , 110 ,120 , 130 , 140 , 150 , 160 , 170 , 180 , 190 , 200 , 210  , 220 , 230 , 240 , 250 , 260 , 270 , 280 , 290 , 300 , 310 , 320 , 330 , 340 , 350 ,};
				angleList=list;
				translationIncrement = 6;
			}
			else if (gd.rotationType==1)
			{
				int[] list = new int[] {
				0 ,  1 , 2 ,3 ,4 , 5 , 355 , 356 , 357 , 358 , 359 ,};
				angleList=list;
				translationIncrement = 6;
			}
			else if (gd.rotationType==2)
			{
				int[] list = new int[] {
				0 ,  1 , 2 ,3 ,4 , 5 , 6, 7 , 8 , 9 , 10 , 350 , 351 , 352 , 353 , 354 , 355 , 356 , 357 , 358 , 359 ,};
				angleList=list;
				translationIncrement = 6;
			}
			else if (gd.rotationType==3)
			{
				int[] list = new int[] {
				0 ,  10 , 20 ,30 ,40 , 50  , 60 , 70  , 80 , 90 , 100 , 110 ,120 , 130 , 140 , 150 , 160 , 170 , 180 , 190 , 200 , 210  , 220 , 230 , 240 , 250 , 260 , 270 , 280 , 290 , 300 , 310 , 320 , 330 , 340 , 350 ,};
				angleList=list;
				translationIncrement = 3;
			}
			else if (gd.rotationType==4)
			{
				int[] list = new int[] {
				0 ,  10 , 20 ,30 ,40 , 50  , 60 , 70  , 80 , 90 , 100 , 110 ,120 , 130 , 140 , 150 , 160 , 170 , 180 , 190 , 200 , 210  , 220 , 230 , 240 , 250 , 260 , 270 , 280 , 290 , 300 , 310 , 320 , 330 , 340 , 350 ,};
				angleList=list;
				translationIncrement = 2;
			}
			else if (gd.rotationType==5)
			{
				int[] list = new int[] {
				0 ,  10 , 20 ,30 ,40 , 50  , 60 , 70  , 80 , 90 , 100 , 110 ,120 , 130 , 140 , 150 , 160 , 170 , 180 , 190 , 200 , 210  , 220 , 230 , 240 , 250 , 260 , 270 , 280 , 290 , 300 , 310 , 320 , 330 , 340 , 350 ,};
				angleList=list;
				translationIncrement = 1;
			}
			else
			{
				int[] list = new int[] {
				0 ,  10 , 20 ,30 ,40 , 50  , 60 , 70  , 80 , 90 , 100 , 110 ,120 , 130 , 140 , 150 , 160 , 170 , 180 , 190 , 200 , 210  , 220 , 230 , 240 , 250 , 260 , 270 , 280 , 290 , 300 , 310 , 320 , 330 , 340 , 350 ,};
				angleList=list;
				translationIncrement = 6;
			}
         return(true);
      }
		/// <summary>
		/// getAngles must run first to set angleList. For each angle, it converts 0.01745329
		/// radians per degree, rotates into temp, and counts set cells over all gd.N. It then
		/// passes the count to Translation2D, clearing temp afterwards because D2rotate only writes
		/// set cells.
		/// </summary>
		bool rotationTraining(char[] position) {
			for (int i1=0;i1<angleList.Length;i1++)
			{
				l=angleList[i1];
				D2rotate(position,temp,0.01745329*l);
				sum1=0;
				for (j=0;j<gd.N;j++)
				{
					if (temp[j]>='1')
					{
						sum1++;
					}
				}
				zAngleeldefen = l;
				a.Translation2D(sum1,temp,translationIncrement);
				for (j=0;j<gd.N;j++)
				{
					temp[j]='0';
				}
			}
         return(true);
      }
		/// <summary>
		/// Step results are not checked. For an empty pattern, centring and rotation leave temp all
		/// '0', so Translation2D receives counts of 0.
		/// </summary>
		public bool bm_SymzRotate2D(int sum, char[] position)
		{
         init();
			a.Translation2D(sum,position);
			D2rotatepreprocessing(position,temp);
			initArrays(position);
			gd.SetOfSymmetryIndex=3;
         getAngles();
			rotationTraining(position);
			gd.SetOfSymmetryIndex=5;
			return(true);
		}
		/// <summary>
		/// Earlier form of the same training, using a local buffer. It uses 10 to 350 degrees
		/// (0.1745329 radians per step) for types 0, 3, 4 and 5. Type 1 uses 1 to 5 and 355 to 359
		/// degrees, and type 2 uses 1 to 10 and 350 to 359, so angle 0 is not repeated. Any other
		/// type trains only the unrotated pattern.
		/// </summary>
		public bool bm_SymzRotate2D_old(int sum, char[] position)
		{
			int i,sum1,j,l;
			xStarteldefen=0;
			yStarteldefen=0;
			xLengtheldefen=0;
			yLengtheldefen=0;
			zAngleeldefen=0;
			int bigNeuronL=65000;
			char[] temp=new char[bigNeuronL];
			for (i=0;i<gd.N;i++)
			{
				temp[i]='0';
			}
			gd.SetOfSymmetryIndex=3;
			a.Translation2D(sum,position);
			D2rotatepreprocessing(position,temp);

			for (j=0;j<gd.N;j++)
			{
				position[j]='0';
			}

			for (j=0;j<gd.N;j++)
			{
				position[j]=temp[j];
			}

			for (j=0;j<gd.N;j++)
			{
				temp[j]='0';
			}
			gd.SetOfSymmetryIndex=3;
			if (gd.rotationType==0)
			{
				for (l=1;l<36;l++)
				{
					D2rotate(position,temp,0.1745329*l);
					sum1=0;
					for (j=0;j<gd.N;j++)
					{
						if (temp[j]>='1')
						{
							sum1++;
						}
					}
					zAngleeldefen=l*10;
					a.Translation2D(sum1,temp,6);

					for (j=0;j<gd.N;j++)
					{
						temp[j]='0';
					}
				}

			}
			else if (gd.rotationType==3)
			{
				for (l=1;l<36;l++)
				{
					D2rotate(position,temp,0.1745329*l);
					sum1=0;
					for (j=0;j<gd.N;j++)
					{
						if (temp[j]>='1')
						{
							sum1++;
						}
					}
					zAngleeldefen=l*10;
					a.Translation2D(sum1,temp,3);

					for (j=0;j<gd.N;j++)
					{
						temp[j]='0';
					}
				}

			}
			else if (gd.rotationType==4)
			{
				for (l=1;l<36;l++)
				{
					D2rotate(position,temp,0.1745329*l);
					sum1=0;
					for (j=0;j<gd.N;j++)
					{
						if (temp[j]>='1')
						{
							sum1++;
						}
					}
					zAngleeldefen=l*10;
					a.Translation2D(sum1,temp,2);

					for (j=0;j<gd.N;j++)
					{
						temp[j]='0';
					}
				}

			}
			else if (gd.rotationType==5)
			{
				for (l=1;l<36;l++)
				{
					D2rotate(position,temp,0.1745329*l);
					sum1=0;
					for (j=0;j<gd.N;j++)
					{
						if (temp[j]>='1')
						{
							sum1++;
						}
					}
					zAngleeldefen=l*10;
					a.Translation2D(sum1,temp,1);

					for (j=0;j<gd.N;j++)
					{
						temp[j]='0';
					}
				}

			}
			else if (gd.rotationType==1)
			{
				for (l=1;l<6;l++)
				{
					D2rotate(position,temp,0.01745329*l);
					sum1=0;
					for (j=0;j<gd.N;j++)
					{
						if (temp[j]>='1')
						{
							sum1++;
						}
					}
					zAngleeldefen=l*10;
					a.Translation2D(sum1,temp,6);

					for (j=0;j<gd.N;j++)
					{
						temp[j]='0';
					}
				}
				for (l=355;l<360;l++)
				{
					D2rotate(position,temp,0.01745329*l);
					sum1=0;
					for (j=0;j<gd.N;j++)
					{
						if (temp[j]>='1')
						{
							sum1++;
						}
					}
					zAngleeldefen=l*10;
					a.Translation2D(sum1,temp,6);

					for (j=0;j<gd.N;j++)
					{
						temp[j]='0';
					}
				}

			}
			else if (gd.rotationType==2)
			{
				for (l=1;l<11;l++)
				{
					D2rotate(position,temp,0.01745329*l);
					sum1=0;
					for (j=0;j<gd.N;j++)
					{
						if (temp[j]>='1')
						{
							sum1++;
						}
					}
					zAngleeldefen=l*10;
					a.Translation2D(sum1,temp,6);

					for (j=0;j<gd.N;j++)
					{
						temp[j]='0';
					}
				}
				for (l=350;l<360;l++)
				{
					D2rotate(position,temp,0.01745329*l);
					sum1=0;
					for (j=0;j<gd.N;j++)
					{
						if (temp[j]>='1')
						{
							sum1++;
						}
					}
					zAngleeldefen=l*10;
					a.Translation2D(sum1,temp,6);

					for (j=0;j<gd.N;j++)
					{
						temp[j]='0';
					}
				}

			}
			gd.SetOfSymmetryIndex=5;
			return(true);
		}
	}
}
