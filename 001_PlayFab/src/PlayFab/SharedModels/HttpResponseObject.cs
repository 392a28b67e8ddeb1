/*
 * Plain data holder for an HTTP response: numeric code, status text and an untyped payload.
 */
namespace PlayFab.SharedModels
{
    public class HttpResponseObject
    {
        public int code;
        public string status;
        public object data;
    }
}
