/*
 * Declares resource flow directions Source and Sink, plus a default Undefined.
 */
namespace GameAnalyticsSDK
{
   public enum GAResourceFlowType {
	Undefined,
	Source,
	Sink
}
}
