/*
 * Provides the stages for scaling a digit-character pattern within the SymLow grid.
 * step1_Upperleft moves the pattern's bounding box to the grid origin and reports its width and
 * height. step3_DmallestPattern shrinks that box by block averaging, using factors from
 * step2_SmallestSegmentLength, and step4_Scalingxy_1pattern enlarges a small pattern to a target
 * size at an offset. Each stage copies cells outside the symmetry region through unchanged.
 * trainSingleArray appends a pattern to the shared gd lists, and translationTrain hands one to the
 * engine's Translation2D.
 */
using Peldador.TransApplet80.Helper80;
namespace Peldador.PolyApplet80 {
	class SymmetryScaling2DLowOld :SymLow
	{
		protected PolyAppletVariationEngine80 a;
		internal SymmetryScaling2DLowOld(PolyAppletVariationEngine80 a1):base(a1.h70,a1.gd)
		{
			a=a1;
		}
		protected void initc(char[] c)
		{
			for(int i3=0; i3<gd.N; i3++)
			{
				c[i3]='0';
			}
		}

		/// <summary>
		/// The parameter a hides the engine field a here. Only patterns with fewer set cells than
		/// half the symmetry area are recorded. For such a pattern, bm_order gets the count, and
		/// bm_aux gets five values: xmin, ymin, width, height, then 0. bm_index gets an index and
		/// digit-value pair for every set cell among all gd.N cells, including those outside the
		/// region.
		/// </summary>
		protected void trainSingleArray(char[] a)
		{
			int k;
			int sum=0;
			for (k=0;k<gd.N;k++)
			{
				if (a[k]>='1')
				{
					sum++;
				}
			}

			if (sum<gd.bm_SymxDim*gd.bm_SymyDim/2)
			{
				gd.bm_order.InsertAfter(sum);
				int positionxmin=this.xmin2D(a); 
				int positionxmax=this.xmax2D(a);
				int lengthxmax2 = gd.bm_SymxDim;
				int positionymin=ymin2D(a);
				int positionymax=ymax2D(a);
				int lengthymax2 = gd.bm_SymyDim;
				int SegLengthx=positionxmax-positionxmin+1;
				int SegLengthy=positionymax-positionymin+1;
				gd.bm_aux.InsertAfter(positionxmin);
				gd.bm_aux.InsertAfter(positionymin);
				gd.bm_aux.InsertAfter(SegLengthx);
				gd.bm_aux.InsertAfter(SegLengthy);
				gd.bm_aux.InsertAfter(0);
				for (k=0;k<gd.N;k++)
				{
					if (a[k]>='1')
					{
						gd.bm_index.InsertAfter(k);
						gd.bm_index.InsertAfter(a[k]-'0');
					}
				}
			}
		}
		/// <summary>
		/// Counts set cells over all gd.N cells, not just the region, and returns whatever
		/// Translation2D reports for that count and increment.
		/// </summary>
		protected bool translationTrain(char[] array,int increment)
		{
			int i5;
			int i4=0;
			for (i5=0;i5<gd.N;i5++)
			{
				if (array[i5]>='1')
				{
					i4++;
				}
			}
			return(a.Translation2D(i4,array,increment));
		}
		/// <summary>
		/// Writes into temp a copy of position shifted so its bounding box starts at grid cell
		/// (0,0), and stores the box width and height in smallSegLengthxy. On a zero-size grid or a
		/// pattern with no set region cells, it returns -1 and leaves both lengths at -1, which
		/// step3 rejects.
		/// </summary>
		protected int step1_Upperleft(char[] position, char[] temp,int[] smallSegLengthxy)
		{
			int i;

			int sum=0;
			smallSegLengthxy[0]=-1;
			smallSegLengthxy[1]=-1;
			if (gd.bm_SymxDim*gd.bm_SymyDim==0)
			{
				return(-1);
			}
			for (i=gd.bm_SymStart;i<=gd.bm_SymEnd;i++)
			{
				if (position[i]>='1')
				{
					sum++;
				}
			}
			if (sum==0)
			{
				return(-1);
			}
			int p1,xout,yout,newp;
			int positionxmin=this.xmin2D(position);
			int positionxmax=this.xmax2D(position);
			int lengthxmax2 = gd.bm_SymxDim;
			int tempx1=positionxmax-positionxmin+1;
			int positionymin=this.ymin2D(position);
			int positionymax=this.ymax2D(position);
			int lengthymax2 = gd.bm_SymyDim;
			int tempy1=positionymax-positionymin+1;
			smallSegLengthxy[0]=tempx1;
			smallSegLengthxy[1]=tempy1;

			// Ascending order matters. Each cell is cleared before any move lands on it, and a
			// move only targets an index at or below the current one, so no later clear erases it.
			for (p1=0;p1<gd.N;p1++)
			{
				temp[p1]='0';
				if (p1<gd.bm_SymStart)
				{
					temp[p1]=position[p1];
				}
				else if (p1>gd.bm_SymEnd)
				{
					temp[p1]=position[p1];
				}
				else if (p1>=gd.bm_SymStart+positionxmin+(positionymin)*(gd.bm_SymxDim))
				{
					xout=ptox(p1);
					yout=ptoy(p1);
					xout= xout-positionxmin;
					yout= yout-positionymin;
					newp=xytop(xout,yout);
					temp[newp]=position[p1];
				}
			}
			return(1);
		}

		/// <summary>
		/// Picks a block factor per axis: 1 for a length of 10 or less, 2 above, so lengths 8 and
		/// 14 give (1,2). It returns -1, with both factors -1, when gd.N is 0 or no set cell lies
		/// from bm_SymStart up to, but not including, bm_SymEnd.
		/// </summary>
		protected int step2_SmallestSegmentLength(char[] bbb, int lengthx, int lengthy, int[] xyout)
		{
			int i2;
			int sum=0;
			int result=0;
			xyout[0]=xyout[1]=-1;
			if (gd.N == 0)
			{
				return(-1);
			}
	
			for (i2=gd.bm_SymStart;i2<gd.bm_SymEnd;i2++)
			{
				if (bbb[i2]>='1')
				{
					sum++;
				}
			}
			if (sum==0)
			{
				return(-1);
			}
			result=lengthx;
			if (result<=10)
			{
				xyout[0]=1;
			}
			else
			{
				xyout[0]=2;
			}
			result=lengthy;
			if (result<=10)
			{
				xyout[1]=1;
			}
			else
			{
				xyout[1]=2;
			}
			return(1);
		}
		/// <summary>
		/// Shrinks the box-aligned pattern bbb into b: each factor-sized block becomes one cell at
		/// (i,j), and lengthxy is overwritten with the reduced size. With both factors 1, it copies
		/// bbb and leaves lengthxy unchanged. It returns -1 for -1 lengths or factors, and
		/// otherwise 1, even when the result is empty.
		/// </summary>
		protected int step3_DmallestPattern(char[] bbb, char[]b, int[] lengthxy)
		{
			int i, j, k, l;
			int[] xyout=new int[2];
			if (lengthxy[0]==-1 || lengthxy[1]==-1)
			{
				return(-1);
			}
			int tempx=lengthxy[0];
			int tempy=lengthxy[1];
			step2_SmallestSegmentLength(bbb,tempx,tempy,xyout);
			if (xyout[0]==-1 || xyout[1]==-1)
			{
				return(-1);
			}
			if (xyout[0]==1 && xyout[1]==1)
			{
				for (i=0;i<gd.N;i++)
				{
					b[i]=bbb[i];
				}
				return(1);
			}
			for (i=0;i<gd.N;i++)
			{
				if (i<gd.bm_SymStart)
				{
					b[i]=bbb[i];
				}
				else if (i>gd.bm_SymEnd)
				{
					b[i]=bbb[i];
				}
				else
				{
					b[i]='0';
				}
			}	
			int tempx1=tempx/xyout[0];
			int tempy1=tempy/xyout[1];
			// A block is kept only when its set-cell count exceeds this threshold. Factors (2,2)
			// give 2, so three of the four cells must be set; factors (2,1) give 1, so both cells
			// must be set. A kept cell gets '1', or the integer average digit when that exceeds 1,
			// so digits 3 and 5 in a 2x1 block give '4'.
			int thresholdd=(xyout[0]*xyout[1])/2;
			if (thresholdd<1)
			{
				thresholdd=1;
			}
			for (i=0;i<tempx1;i++)
			{
				for (j=0;j<tempy1;j++)
				{
					int sum=0;
					int positionRef=0;
					for (k=0;k<xyout[0];k++)
					{
						for (l=0;l<xyout[1];++l)
						{
							int a1=xyout[0]*i+k;
							int b1=xyout[1]*j+l;
							int p=xytop(a1,b1);
							if (bbb[p]>='1')
							{
								positionRef++;
								sum+=(int)(bbb[p])-48;
							}
						}
					}
					int n=xytop(i,j);
					if (positionRef>thresholdd)
					{
						if (n>=gd.bm_SymStart && n<=gd.bm_SymEnd)
						{
							b[n]='1';
							if (sum/(xyout[0]*xyout[1])>1)
							{
								b[n]=(char)((sum/(xyout[0]*xyout[1]))+48);
							}
						}
					}
					else
					{
						b[n]='0';
					}
				}
			}
			int sum1=0;
			for (k=gd.bm_SymStart;k<gd.bm_SymEnd;k++)
			{
				if (b[k]>='1')
				{
					sum1++;
				}
			}
			if (sum1>0)
			{
				tempx=tempx1;
				tempy=tempy1;
				lengthxy[0]=tempx;
				lengthxy[1]=tempy;
				return(1);
			}
			// If no block survived, the blocks are rebuilt with the threshold halved when it is 2
			// or more. A further pass then uses threshold 1. A result that is still empty is
			// returned with the reduced sizes anyway.
			if (sum1==0)
			{
				if (thresholdd>=2)
					thresholdd/=2;
				for (i=0;i<tempx1;i++)
				{
					for (j=0;j<tempy1;j++)
					{
						int sum=0;
						int i1=0;
						for (k=0;k<xyout[0];k++)
						{
							for (l=0;l<xyout[1];++l)
							{
								int a2=xyout[0]*i+k;
								int b2=xyout[1]*j+l;
								int p=xytop(a2,b2);
								if (bbb[p]>='1')
								{
									i1++;
									sum+=(int)(bbb[p])-48;
								}
							}
						}
						int n=xytop(i,j);
						if (i1>thresholdd)
						{
							if (n>=gd.bm_SymStart && n<=gd.bm_SymEnd)
							{
								b[n]='1';
								if (sum/(xyout[0]*xyout[1])>1)
								{
									b[n]=(char)((sum/(xyout[0]*xyout[1]))+48);
								}
							}
						}
						else
						{
							b[n]='0';
						}
					}
				}
			}
			for (k=gd.bm_SymStart;k<gd.bm_SymEnd;k++)
			{
				if (b[k]>='1')
				{
					sum1++;
				}
			}
			if (sum1>0)
			{
				tempx=tempx1;
				tempy=tempy1;
				lengthxy[0]=tempx;
				lengthxy[1]=tempy;
				return(1);
			}
			if (sum1==0)
			{
				thresholdd=1;
				for (i=0;i<tempx1;i++)
				{
					for (j=0;j<tempy1;j++)
					{
						int sum=0;
						int i2=0;
						for (k=0;k<xyout[0];k++)
						{
							for (l=0;l<xyout[1];++l)
							{
								int a1=xyout[0]*i+k;
								int b1=xyout[1]*j+l;
								int p=xytop(a1,b1);
								if (bbb[p]>='1')
								{
									i2++;
									sum+=(int)(bbb[p])-48;
								}
							}
						}
						int n=xytop(i,j);
						if (i2>thresholdd)
						{
							if (n>=gd.bm_SymStart && n<=gd.bm_SymEnd)
							{
								b[n]='1';
								if (sum/(xyout[0]*xyout[1])>1)
								{
									b[n]=(char)((sum/(xyout[0]*xyout[1]))+48);
								}
							}
						}
						else
						{
							b[n]='0';
						}
					}
				}
			}
			tempx=tempx1;
			tempy=tempy1;
			lengthxy[0]=tempx;
			lengthxy[1]=tempy;
			return(1);
		}

		/// <summary>
		/// Enlarges the minSegLengthx by minSegLengthy pattern at b's origin into c at offset
		/// (xstart, ystart), using per-axis ratios of SegLength to minSegLength. It returns -1 when
		/// a min length is -1 or either ratio is below 1. After drawing it returns 0, unlike the
		/// other stages, which return 1 on success.
		/// </summary>
		protected int step4_Scalingxy_1pattern(char[] b, char[] c, int minSegLengthx, int minSegLengthy, int SegLengthx, int SegLengthy,int xstart,int ystart)
		{
			int i1,j1,p,m,n;
			double yRatio=1,xRatio=1;
			if (minSegLengthx==-1 || minSegLengthy==-1)
			{
				return(-1);
			}
			xRatio=(double)SegLengthx/(double)minSegLengthx;
			if (xRatio<1)
			{
				return(-1);
			}
			yRatio=(double)SegLengthy/(double)minSegLengthy;
			if (yRatio<1)
			{
				return(-1);
			}
			for (i1=0;i1<gd.N;i1++)
			{
				if (i1<gd.bm_SymStart)
				{
					c[i1]=b[i1];
				}
				else if (i1>gd.bm_SymEnd)
				{
					c[i1]=b[i1];
				}
				else
				{
					c[i1]='0';
				}
			}
			int smallSegLengthx=minSegLengthx;
			int smallSegLengthy=minSegLengthy;
			int start_x;
			// scalingType 0 samples every source cell, 1 every second cell, and any other value
			// every third cell, on both axes.
			int step=1;
			if (gd.scalingType == 0)
			{
				step=1;
			}
			else if (gd.scalingType == 1)
			{
				step=2;
			}
			else
			{
				step=3;
			}
			for (i1=0;i1<smallSegLengthx;i1+=step)
			{
				for (j1=0;j1<smallSegLengthy;j1+= step)
				{
					start_x=xytop(i1,j1);
					if (b[start_x]>='1')
					{
						// Each set source cell fills targets from floor(i1*ratio) to
						// floor((i1+0.99)*ratio). With ratio 2.5, cell 0 fills 0 to 2 and cell 1
						// fills 2 to 4, so adjacent spans can share an edge cell and the later
						// write wins. Targets outside the region are skipped.
						for(p=(int)(i1*xRatio);p<=(int)((i1+0.99)*xRatio);p++)
						{
							for(m=(int)(j1*yRatio);m<=(int)((j1+0.99)*yRatio);m++)
							{
								n=xytop(xstart+p,ystart+m);
								if (n>=gd.bm_SymStart && n<=gd.bm_SymEnd)
								{
									c[n]=b[start_x];
								}
							}
						}
					}
				}
			}
			return(0);
		}
		
	}
}
