/*
 * Declares progression states Start, Complete and Fail, plus a default Undefined.
 */
namespace GameAnalyticsSDK
{
   public enum GAProgressionStatus
	{
		Undefined,
		Start,
		Complete,
		Fail
	}
}
