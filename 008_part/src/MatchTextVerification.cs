/*
 * Match text is accepted without inspection: both checkMatch methods return true for any input,
 * null included. Each MatchTextVerification builds its own layer, which holds a reference back to
 * that instance.
 */
using System;

namespace Peldador.TransApplet70.MatchTextVerification
{

	public class MatchTextVerification
	{
	
		private MatchTextVerificationLayer matchText;

		public MatchTextVerification()
		{
			// Passing this makes the new instance the layer's owner.
			matchText = new MatchTextVerificationLayer(this);
		}
		
		public bool checkMatch(String match_txt)
		{
			return true;
		}
	}
	
	public class MatchTextVerificationLayer
	{
		 private MatchTextVerification owner;

		 public MatchTextVerificationLayer(MatchTextVerification ownerVerification)
		 {
			 this.owner = ownerVerification;
		 }
		
		  public bool checkMatch(String match_txt)
		  {
			 return true;
		  }
	}
	
	public interface I_MatchTextVerification
	{
		 bool checkMatch(string match_txt);
	}

}
