/*
 * Exposes the library version as "major.minor", which is currently "0.1".
 */
namespace Ublockly
{
	class UblocklyInfo
	{
		
		public static readonly int Major_Version_Number = 0;
		public static readonly int Minor_Version_Number = 1;
		
		
		public static string VERSION {
			get{
				return Major_Version_Number+"."+Minor_Version_Number;
			}
		}
		
	}

}
