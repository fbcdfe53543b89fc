/*
 * Declares a result contract whose only member reports a status.
 */
namespace Com.Google.Android.Gms.Common.Api {
public interface Result {
	Status getStatus();
}
}
