namespace Barcodes
{
	namespace PDF417
	{
		namespace Support
		{
			internal sealed partial class LookupTables
			{
				/// <summary>
				/// Fills the tables with the coefficients of the Reed-Solomon generator polynomial
				/// g(x) = (x - 3)(x - 3^2)...(x - 3^k) over GF(929), lowest power first, for each
				/// error-correction level (k = 2^(level+1)): levels 0 to 5 in the rows of
				/// LowLevelCoefficients, level 6 in Level6Coefficients, level 7 in Level7Coefficients
				/// and level 8 in Level8Coefficients.
				/// </summary>
				private void SetupMatricies()
				{
					for (int level = 0; level <= 8; level++)
					{
						int k = 2 << level;
						uint[] g = new uint[k + 1];
						g[0] = 1;
						uint root = 1;
						for (int i = 1; i <= k; i++)
						{
							root = root * 3 % 929;
							// multiply g by (x - root)
							for (int j = i; j >= 0; j--)
								g[j] = ((j > 0 ? g[j - 1] : 0) + (929 - root) * g[j] % 929) % 929;
						}
						for (int j = 0; j < k; j++)
						{
							if (level <= 5)
								LowLevelCoefficients[level, j] = g[j];
							else
								Table(level)[j] = g[j];
						}
					}
				}

				private uint[] Table(int level)
				{
					return level == 6 ? Level6Coefficients : level == 7 ? Level7Coefficients : Level8Coefficients;
				}

				/// <summary>Coefficient j (of x^j) of the generator polynomial for the level.</summary>
				internal uint Coefficient(int level, int j)
				{
					return level <= 5 ? LowLevelCoefficients[level, j] : Table(level)[j];
				}
			}
		}
	}
}
