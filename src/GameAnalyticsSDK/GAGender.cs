/*
 * Declares gender values, with Undefined as the default zero value.
 */
namespace GameAnalyticsSDK
{
  public enum GAGender {
	  Undefined,
	  male,
	  female
  }
}
