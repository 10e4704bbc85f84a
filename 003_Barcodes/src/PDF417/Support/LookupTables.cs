/*
 * Coefficient tables are allocated with fixed sizes when the object is built, and the constructor
 * then runs SetupMatricies on them.
 */
namespace Barcodes
{
	namespace PDF417
	{
		namespace Support
		{
			/// <summary>Internal use.</summary>
			internal sealed partial class LookupTables
			{
				private uint[,]   LowLevelCoefficients = new uint[100,100];
				/// <summary>
				/// Sizes follow 2^(level+1): 128, 256, 512.
				/// </summary>
				private uint[]    Level6Coefficients   = new uint[128];
				private uint[]    Level7Coefficients   = new uint[256];
				private uint[]    Level8Coefficients   = new uint[512];

				/// <summary>Internal use.</summary>
				public LookupTables()
				{
					SetupMatricies();
				}	
			}
		}
	}
}
