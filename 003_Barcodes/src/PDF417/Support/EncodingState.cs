using System.Collections.Generic;

namespace Barcodes.PDF417.Support
{
	/// <summary>
	/// The writer's error-correction engine: the Reed-Solomon remainder of the data codewords over
	/// GF(929), with the generator coefficients of LookupTables.
	/// </summary>
	internal class EncodingState
	{
		/// <summary>The 2^(level+1) error-correction codewords for data, in symbol order.</summary>
		internal List<ushort> ErrorCorrection(List<ushort> data, int level, LookupTables tables)
		{
			int k = 2 << level;
			int[] e = new int[k];
			foreach (ushort d in data)
			{
				int t1 = (d + e[k - 1]) % 929;
				for (int j = k - 1; j >= 1; j--)
					e[j] = (e[j - 1] + 929 - (int)(t1 * tables.Coefficient(level, j) % 929)) % 929;
				e[0] = (929 - (int)(t1 * tables.Coefficient(level, 0) % 929)) % 929;
			}
			List<ushort> result = new List<ushort>(k);
			for (int j = k - 1; j >= 0; j--)
				result.Add((ushort)((929 - e[j]) % 929));
			return result;
		}
	}
}
