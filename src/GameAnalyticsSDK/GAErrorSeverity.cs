/*
 * Declares severity levels, from Undefined through Critical, for GameAnalyticsSDK.
 */
namespace GameAnalyticsSDK
{
   public enum GAErrorSeverity
   {
	   Undefined,
	   Debug,
	   Info,
	   Warning,
	   Error,
	   Critical
   };
}
