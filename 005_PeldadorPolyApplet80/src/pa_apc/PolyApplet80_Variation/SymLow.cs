/*
 * Maps flat indices of a digit-character pattern onto a grid that starts at gd.bm_SymStart with
 * row width gd.bm_SymxDim. It finds the bounding extents of cells holding a digit above '0'. Sums
 * subtract '0', so they add digit values rather than counting cells. The 2D extent methods build
 * on columnsum and rowsum, which in turn build on xytop.
 */
using Peldador.TransApplet80.Helper80;
namespace Peldador.PolyApplet80 {
	class SymLow {
		internal Peldador.TransApplet80.Helper80.Helper80 h70;

		internal GlobalData gd;
		public SymLow(Peldador.TransApplet80.Helper80.Helper80 h70a,GlobalData gd) {
			h70 = h70a;
			this.gd=gd;
		}
		/// <summary>
		/// Inverse of xytop. With bm_SymStart 10 and bm_SymxDim 4, p 17 gives x 3 and y 1, and
		/// xytop(3,1) gives 17 again.
		/// </summary>
		internal int ptox(int p) {
			int x=(p-gd.bm_SymStart)%(gd.bm_SymxDim);
			return x;
		}
		internal int ptoy(int p) {
			int y=(p-gd.bm_SymStart)/(gd.bm_SymxDim);
			return y;
		}
		internal int xytop(int x, int y) {
			int p=gd.bm_SymStart+x+y*(gd.bm_SymxDim);
			return p;
		}
		/// <summary>
		/// Records the offset of each leading '0', stops updating at the first other character, and
		/// adds one, giving the offset of the first nonzero cell: "0010" gives 2. An all-zero
		/// range, or a nonzero first cell, returns 0.
		/// </summary>
		internal int xmin1D(char[] temp)
		{
			if (temp[gd.bm_SymStart] >= '1')
			{
				return(0);
			}
			int sum=0;
			for (int i1=gd.bm_SymStart;i1<=gd.bm_SymEnd;i1++)
			{
				sum+=(int)(temp[i1]-'0');
			}
			if (sum==0)
			{
				return(0);
			}
         int pos=gd.bm_SymEnd-gd.bm_SymStart;
			int positionxmin=0;
			int flag=0;
			for (int i=0;i<=pos;i++)
			{
				if (flag==0 && temp[gd.bm_SymStart+i]=='0')
				{
					positionxmin=i;
				}
				else
				{
					flag=1;
				}
			}
			return(positionxmin+1);
		}
		/// <summary>
		/// Mirror of xmin1D, scanning backwards. It records the lowest offset of the trailing '0'
		/// run and subtracts one, so "0100" gives 1. A nonzero last cell or an all-zero range
		/// returns the last offset.
		/// </summary>
		internal int xmax1D(char[] temp)
		{
			int pos=gd.bm_SymEnd-gd.bm_SymStart;
			int positionxmax;
			positionxmax=pos;

			if (temp[gd.bm_SymEnd] >= '1')
			{
				return(pos);
			}
			int sum=0;
			for (int i1=gd.bm_SymStart;i1<=gd.bm_SymEnd;i1++)
			{
				sum+=(int)(temp[i1]-'0');
			}
			if (sum==0)
			{
				return(pos);
			}
			int flag=0;
			for (int i=pos;i>=0;i--)
			{
				if (flag==0 && temp[gd.bm_SymStart+i]=='0')
				{
					positionxmax=i;
				}
				else
				{
					flag=1;
				}
			}
			return(positionxmax-1);
		}
		internal int columnsum(char[] temp,int x)
		{
			int sum=0;
			for (int i1=0;i1<gd.bm_SymyDim;i1++)
			{
				int p=xytop(x,i1);
				sum+=(int)(temp[p]-'0');
			}
			return(sum);
		}
		internal int rowsum(char[] temp,int y)
		{
			int sum=0;
			for (int i1=0;i1<gd.bm_SymxDim;i1++)
			{
				int p=xytop(i1,y);
				sum+=(int)(temp[p]-'0');
			}
			return(sum);
		}
		/// <summary>
		/// Applies the xmin1D leading-run rule to column sums. With columns 0 and 1 empty and
		/// column 2 occupied, the run ends at 1 and the result is 2. An empty grid also returns 0,
		/// so 0 alone does not show the pattern is non-empty.
		/// </summary>
		public int xmin2D(char[] temp)
		{
			if(columnsum(temp,0)>0)
			{
				return(0);
			}
			int sum=0;
			for (int i1=gd.bm_SymStart;i1<=gd.bm_SymEnd;i1++)
			{
				sum+=(int)(temp[i1]-'0');
			}
			if (sum==0)
			{
				return(0);
			}

			int positionxmin=0;
			int flag=0;
			for (int i=0;i<gd.bm_SymxDim;i++)
			{
				if (flag==0 && columnsum(temp,i)==0)
				{
					positionxmin=i;
				}
				else
				{
					flag=1;
				}
			}
			return(positionxmin+1);
		}
		/// <summary>
		/// Returns the start of the trailing empty-column run minus one, which is the last occupied
		/// column. An empty grid or an occupied last column returns bm_SymxDim-1. ymin2D and ymax2D
		/// apply the same rules to rows.
		/// </summary>
		public int xmax2D(char[] temp)
		{
			if(columnsum(temp,gd.bm_SymxDim-1)>0)
			{
				return(gd.bm_SymxDim-1);
			}
			int sum=0;
			for (int i1=gd.bm_SymStart;i1<=gd.bm_SymEnd;i1++)
			{
				sum+=(int)(temp[i1]-'0');
			}
			if (sum==0)
			{
				return(gd.bm_SymxDim-1);
			}

			int positionxmax=gd.bm_SymxDim-1;
			int flag=0;
			for (int i=gd.bm_SymxDim-1;i>=0;i--)
			{
				if (flag==0 && columnsum(temp,i)==0)
				{
					positionxmax=i;
				}
				else
				{
					flag=1;
				}
			}
			return(positionxmax-1);
		}
		public int ymin2D(char[] temp)
		{
			if (rowsum(temp,0)>0)
			{
				return(0);
			}
			int sum=0;
			for (int i1=gd.bm_SymStart;i1<=gd.bm_SymEnd;i1++)
			{
				sum+=(int)(temp[i1]-'0');
			}
			if (sum==0)
			{
				return(0);
			}

			int positionymin=0;
			int flag=0;
			for (int i=0;i<gd.bm_SymyDim;i++)
			{
				if (flag==0 && rowsum(temp,i)==0)
				{
					positionymin=i;
				}
				else
				{
					flag=1;
				}
			}
			return(positionymin+1);
		}
		public int ymax2D(char[] temp)
		{
			if(rowsum(temp,gd.bm_SymyDim-1)>0)
			{
				return(gd.bm_SymyDim-1);
			}
			int sum=0;
			for (int i1=gd.bm_SymStart;i1<=gd.bm_SymEnd;i1++)
			{
				sum+=(int)(temp[i1]-'0');
			}
			if (sum==0)
			{
				return(gd.bm_SymyDim-1);
			}

			int positionymax=gd.bm_SymyDim-1;
			int flag=0;
			for (int i=gd.bm_SymyDim-1;i>=0;i--)
			{
				if (flag==0 && rowsum(temp,i)==0)
				{
					positionymax=i;
				}
				else
				{
					flag=1;
				}
			}
			return(positionymax-1);
		}
		internal void appendText(string s) {
			h70.appendText(s);
		}
		internal void setText(string s) {
			h70.setText(s);
		}
	}
}
