/*
 * Base type for storage classes such as BlackMarketManager; it holds no state itself.
 */
namespace Server.Functions
{
	public class BaseStorage
	{
		public BaseStorage(){
			
		}
	}
}
