namespace Barcodes
{
	namespace PDF417
	{
		namespace Support
		{
			/// <summary>Internal use.</summary>
			internal class CapacityList : System.Collections.ArrayList
			{
				/// <summary>Internal use.</summary>
				public CapacityList(int cap) 
					:
					base(cap)
				{ 
				}
			};

			/// <summary>Internal use.</summary>
			internal class CodewordInfo
			{
				/// <summary>Internal use.</summary>
				public ushort CodewordValue;
				/// <summary>Internal use.</summary>
				public bool IsLatched;

				/// <summary>Internal use.</summary>
				public CodewordInfo(ushort s, bool b)
				{
					// IsLatched records whether this codeword was produced after a mode latch
					// rather than as ordinary data.
					CodewordValue = s;
					IsLatched = b;
				}
			};
		}
	}
}
