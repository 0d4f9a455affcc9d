/*
 * Declares one interface whose only member takes an int and returns an int.
 */
namespace Peldador.TransApplet80.IsATypeImage
{
	public interface I_IsATypeOfImage 
	{

		int isBlack(int maxDistanceFromBlack);

	}
}
