/*
 * Declares a public class whose only member is an empty parameterless constructor.
 */
using System.Drawing.Imaging;

namespace Eldalix.EverestAPI
{
	public class CreatePDF
	{
		public CreatePDF()
		{
            
        }
	}
}
